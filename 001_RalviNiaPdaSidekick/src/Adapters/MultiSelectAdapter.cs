/*
 * Binds a list of drop-down answers to Android's built-in multiple-choice row layout and shows
 * each answer's Text in that layout's Text1 view. The adapter sets no checked state itself. One
 * Enabled flag switches every row on or off together.
 */
namespace RalviNia.Pda.Sidekick.Adapters
{
    using System.Collections.Generic;

    using Android.App;
    using Android.Views;
    using Android.Widget;

    using RalviNia.Pda.Sidekick.Common.TransferObjects;

    public class MultiSelectAdapter : BaseAdapter<DropDownAnswerDTO>
    {
        #region Properties

        /// <summary>
        /// Starts false, so every row reports itself disabled until a caller sets the flag.
        /// </summary>
        public bool Enabled { get; set; }

        protected Activity Context { get; set; }

        protected IList<DropDownAnswerDTO> Answers { get; set; }

        #endregion

        #region Constructors and Destructors

        public MultiSelectAdapter(Activity context, IList<DropDownAnswerDTO> answers)
        {
            Context = context;
            Answers = answers;
        }

        #endregion

        #region Public Methods and Operators

        public override int Count
        {
            get
            {
                return Answers.Count;
            }
        }

        public override DropDownAnswerDTO this[int position]
        {
            get
            {
                return Answers[position];
            }
        }

        public override long GetItemId(int position)
        {
            // Uses the answer's Id, so the row id follows the answer rather than its position.
            return Answers[position].Id;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = Answers[position];

            var view = convertView
                       ?? Context.LayoutInflater.Inflate(Android.Resource.Layout.SimpleListItemMultipleChoice, parent, false);

            if (view == null)
            {
                return null;
            }

            var checkedTextView = view.FindViewById<TextView>(Android.Resource.Id.Text1);

            checkedTextView.Text = item.Text;

            return view;
        }

        public override bool IsEnabled(int position)
        {
            // Returns the same value for every position, whatever the answer.
            return Enabled;
        }

        #endregion
    }
}

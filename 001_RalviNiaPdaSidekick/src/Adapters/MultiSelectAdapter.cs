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

        public bool Enabled { get; set; }

        protected Activity Context { get; set; }

        protected IList<DropDownAnswerDTO> Jobs { get; set; }

        #endregion

        #region Constructors and Destructors

        public MultiSelectAdapter(Activity context, IList<DropDownAnswerDTO> tasks)
        {
            Context = context;
            Jobs = tasks;
        }

        #endregion

        #region Public Methods and Operators

        public override int Count
        {
            get
            {
                return Jobs.Count;
            }
        }

        public override DropDownAnswerDTO this[int position]
        {
            get
            {
                return Jobs[position];
            }
        }

        public override long GetItemId(int position)
        {
            return Jobs[position].Id;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = Jobs[position];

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
            return Enabled;
        }

        #endregion
    }
}

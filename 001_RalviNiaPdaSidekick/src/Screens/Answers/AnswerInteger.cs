/*
 * Answers a question with a single text field from the fragment_answer_int layout and reports the
 * answer to the parent on every text change. AnswerView is set in OnCreateView, so Enabled and
 * AnswerValue need the view to exist. The keyboard is offered on start and hidden on detach.
 */
namespace RalviNia.Pda.Sidekick.Screens.Answers
{
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Runtime;
    using Android.Text;
    using Android.Views;
    using Android.Widget;

    [Activity(Label = "Integer Answer")]
    public class AnswerInteger : AnswerFragmentBase
    {
        private EditText AnswerView { get; set; }

        public override bool Enabled
        {
            get
            {
                return this.AnswerView.Enabled;
            }

            set
            {
                this.AnswerView.Enabled = value;
            }
        }

        protected override string AnswerValue
        {
            get
            {
                return this.AnswerView.Text;
            }

            set
            {
                this.AnswerView.Text = value;
            }
        }

        public override bool IsValidAnswer
        {
            get
            {
                // Any non-empty text counts as valid; the text itself is not parsed here.
                return !string.IsNullOrEmpty(this.AnswerView.Text);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_answer_int, container, false);

            this.AnswerView = view.FindViewById<EditText>(Resource.Id.txtAnswer);
            // Hooked once per view creation; each edit, including setting AnswerValue, triggers a
            // report.
            this.AnswerView.TextChanged += this.Answer_OnTextChanged;

            return view;
        }

        private void Answer_OnTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (this.AnswerActivity != null)
            {
                this.AnswerActivity.AnswerChanged(Answer, this.IsValidAnswer);
            }
        }

        public override void OnStart()
        {
            base.OnStart();

            this.ShowKeyboard(this.AnswerView);
        }

        public override void OnDetach()
        {
            base.OnDetach();
            this.HideKeyboard(this.AnswerView);
        }
    }
}

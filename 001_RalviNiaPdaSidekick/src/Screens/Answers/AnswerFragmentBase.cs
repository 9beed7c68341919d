/*
 * Shared base for question answer fragments. Subclasses supply the editing view through
 * AnswerValue, IsValidAnswer and Enabled, and the base wraps the value in an AnswerDTO with the
 * current question, task and instance ids. On attach it takes the parent fragment as
 * IAnswerActivity, and once the view exists it reports the initial answer and then signals
 * initialisation. The three ids survive recreation through the saved-state bundle, and keyboard
 * helpers let subclasses show or hide the soft input.
 */
namespace RalviNia.Pda.Sidekick.Screens.Answers
{
    using Android.Content;
    using Android.OS;
    using Android.Runtime;
    using Android.Support.V4.App;
    using Android.Views;
    using Android.Views.InputMethods;
    using Common;
    using Common.TransferObjects;

    public abstract class AnswerFragmentBase : Fragment
    {
        /// <summary>
        /// Null when the parent fragment does not implement IAnswerActivity; callers check before
        /// reporting.
        /// </summary>
        protected IAnswerActivity AnswerActivity { get; set; }

        protected abstract string AnswerValue { get; set; }

        public int CurrentQuestionId { get; set; }

        public bool AllowKeyboardIfRequired { get; set; }

        public int SelectedTaskId { get; set; }

        public int InstanceId { get; set; }

        public abstract bool IsValidAnswer { get; }

        public abstract bool Enabled { get; set; }

        /// <summary>
        /// Builds a fresh DTO on each read, with zero score and contribution, not skipped, and the
        /// subclass's AnswerValue as value.
        /// </summary>
        public virtual AnswerDTO Answer
        {
            get
            {
                return new AnswerDTO
                {
                    Contribution = 0,
                    InstanceId = this.InstanceId,
                    QuestionId = this.CurrentQuestionId,
                    Score = 0,
                    Skipped = false,
                    TaskId = this.SelectedTaskId,
                    Value = this.AnswerValue,
                    DropDownAnswerIds = null
                };
            }

            set
            {
                // A null answer clears the subclass's value rather than keeping the old one.
                if (value == null)
                {
                    this.AnswerValue = string.Empty;
                    return;
                }

                this.AnswerValue = value.Value;
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // On first creation the ids set by the caller are kept; after recreation the saved
            // ones replace them, defaulting to 0.
            if (savedInstanceState == null)
            {
                return;
            }

            this.CurrentQuestionId = savedInstanceState.GetInt("CurrentQuestionId", 0);
            this.SelectedTaskId = savedInstanceState.GetInt("SelectedTaskId", 0);
            this.InstanceId = savedInstanceState.GetInt("InstanceId", 0);
        }

        public override void OnAttach(Context activity)
        {
            base.OnAttach(activity);

            this.AnswerActivity = this.ParentFragment as IAnswerActivity;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            if (this.AnswerActivity == null)
            {
                return;
            }

            // Reported after the subclass has built its view, so Answer and IsValidAnswer can read
            // it; FragmentInitialised follows this first report.
            this.AnswerActivity.AnswerChanged(this.Answer, this.IsValidAnswer);
            this.AnswerActivity.FragmentInitialised();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutInt("CurrentQuestionId", this.CurrentQuestionId);
            outState.PutInt("SelectedTaskId", this.SelectedTaskId);
            outState.PutInt("InstanceId", this.InstanceId);
        }

        protected void HideKeyboard(View inputView)
        {
            var inputMethodManager = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
            inputMethodManager.HideSoftInputFromWindow(inputView.WindowToken, HideSoftInputFlags.None);
        }

        protected void ShowKeyboard(View inputView)
        {
            // Showing the keyboard is opt-in; HideKeyboard has no such gate.
            if (!this.AllowKeyboardIfRequired)
            {
                return;
            }

            // Show the keyboard
            inputView.RequestFocus();
            var inputMethodManager = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
            // Focus is requested first so the keyboard targets this view; Forced asks the input
            // method to show it.
            inputMethodManager.ShowSoftInput(inputView, ShowFlags.Forced);
        }

        public virtual string EmptyValue
        {
            get { return string.Empty; }
        }
    }
}

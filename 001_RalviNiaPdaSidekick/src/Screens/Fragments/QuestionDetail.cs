/*
 * Drives a questionnaire task one question at a time inside a host activity that must implement
 * IQuestionSelectedListener. When the view is created it shows the first unanswered question, or
 * else the questionnaire's first. Each ShowQuestion swaps in an answer fragment for that
 * question's type. The IAnswerActivity members tie that fragment in: FragmentInitialised loads the
 * stored answer, and AnswerChanged enables Next. Next and Skip go through SaveAnswer, which stores
 * the answer, tells the host through OnUpdated and moves on; Previous only moves back. Editing
 * controls work only while the host reports the questionnaire in progress.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Screens.Answers;
using Fragment = Android.Support.V4.App.Fragment;

namespace RalviNia.Pda.Sidekick.Screens.Fragments
{
    /// <summary>
    /// Shows one question of a questionnaire task with the answer fragment for its answer type,
    /// and moves to the previous question, or saves the answer (or skips it) and moves to the next question.
    /// </summary>
    public class QuestionDetail : Fragment, IAnswerActivity
    {
        /// <summary>
        /// Task whose questionnaire is shown. It is read from the "SelectedTaskId" argument in
        /// OnCreate, so the fragment must be created with that argument.
        /// </summary>
        private int TaskId { get; set; }
        /// <summary>
        /// Question currently shown. It is set only by ShowQuestion and is used by every button and
        /// by SaveAnswer.
        /// </summary>
        private PublishedQuestionDTO Question { get; set; }
        /// <summary>
        /// Answer fragment for Question, or null when its answer type has none; in that case
        /// SaveAnswer stores an empty value.
        /// </summary>
        private AnswerFragmentBase AnswerFragment { get; set; }
        private TextView QuestionText { get; set; }
        private Button NextButton { get; set; }

        /// <summary>
        /// The host activity, cast on each use. A host that doesn't implement
        /// IQuestionSelectedListener throws InvalidCastException here.
        /// </summary>
        private IQuestionSelectedListener Listener
        {
            get { return (IQuestionSelectedListener)Activity; }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            TaskId = Arguments.GetInt("SelectedTaskId");
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.QuestionDetail, container, false);

            QuestionText = view.FindViewById<TextView>(Resource.Id.txtQuestion);
            NextButton = view.FindViewById<Button>(Resource.Id.btnNextQuestion);
            var skipButton = view.FindViewById<Button>(Resource.Id.btnSkipQuestion);
            var photoButton = view.FindViewById<Button>(Resource.Id.btnQuestionPhoto);

            // Skip and photo are enabled once, when the view is made, from whether the
            // questionnaire is in progress. Next is set per answer in AnswerChanged.
            skipButton.Enabled = Listener.QuestionnaireInProgess;
            photoButton.Enabled = Listener.QuestionnaireInProgess;

            view.FindViewById<Button>(Resource.Id.btnPreviousQuestion).Click += (sender, args) =>
            {
                var previous = QuestionnaireBL.GetPreviousQuestion(TaskId, Question);
                if (previous != null)
                {
                    ShowQuestion(previous);
                }
            };
            skipButton.Click += (sender, args) => SaveAnswer(true);
            NextButton.Click += (sender, args) => SaveAnswer(false);
            photoButton.Click += (sender, args) => StartActivity(IntentFactory.CapturePhotosScreen(Activity, TaskId, Question.Id));
            view.FindViewById<Button>(Resource.Id.btnQuestionGallery).Click += (sender, args) => StartActivity(IntentFactory.TaskGalleryScreen(Activity, TaskId, Listener.QuestionnaireInProgess, Question.Id));

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The instance supplies the questionnaire id and version, so the fallback first
            // question comes from the version this task uses.
            var instance = QuestionnaireBL.FindInstanceByTaskId(TaskId);
            ShowQuestion(QuestionnaireBL.FindFirstUnansweredQuestion(TaskId) ?? QuestionnaireBL.GetFirstQuestion(instance.QuestionnaireId, instance.Version));
        }

        /// <summary>
        /// Shows the question with the answer fragment for its answer type; answer types without one get none.
        /// </summary>
        public void ShowQuestion(PublishedQuestionDTO question)
        {
            Question = question;
            // Example: Ordinal 3 and Text "Is it safe?" display as "3) Is it safe?".
            QuestionText.Text = string.Format("{0}) {1}", question.Ordinal, question.Text);
            // Next starts disabled for every question and is enabled only through AnswerChanged.
            NextButton.Enabled = false;

            var previousAnswerFragment = AnswerFragment;
            AnswerFragment = CreateAnswerFragment(question);
            // Replace drops whatever fragment sits in answer_frame, so the old one needs removing
            // only when no new fragment takes its place.
            if (AnswerFragment != null)
            {
                ChildFragmentManager.BeginTransaction().Replace(Resource.Id.answer_frame, AnswerFragment).Commit();
            }
            else if (previousAnswerFragment != null)
            {
                ChildFragmentManager.BeginTransaction().Remove(previousAnswerFragment).Commit();
            }
        }

        public void AnswerChanged(AnswerDTO answerValue, bool isValid)
        {
            // Next needs both a valid answer and a questionnaire in progress. The answer value
            // isn't kept here; SaveAnswer reads it back from the fragment.
            NextButton.Enabled = isValid && Listener.QuestionnaireInProgess;
        }

        public void FragmentInitialised()
        {
            // Loads the stored answer for this task and question into the new fragment, then runs
            // AnswerChanged so Next reflects that stored answer. It uses AnswerFragment, so it
            // applies only after ShowQuestion has created one.
            AnswerFragment.Answer = QuestionnaireBL.FindAnswerByTaskAndQuestion(TaskId, Question.Id);
            AnswerFragment.Enabled = Listener.QuestionnaireInProgess;
            AnswerChanged(AnswerFragment.Answer, AnswerFragment.IsValidAnswer);
        }

        private AnswerFragmentBase CreateAnswerFragment(PublishedQuestionDTO question)
        {
            AnswerFragmentBase answerFragment;
            // Answer types are matched as ints against QuestionnaireBL.AnswerType; a drop-down
            // also takes the question's drop-down type.
            switch (question.AnswerTypeId)
            {
                case (int)QuestionnaireBL.AnswerType.Integer:
                    answerFragment = new AnswerInteger();
                    break;
                case (int)QuestionnaireBL.AnswerType.Boolean:
                    answerFragment = new AnswerBoolean();
                    break;
                case (int)QuestionnaireBL.AnswerType.DropDown:
                    answerFragment = new AnswerDropDown { DropDownTypeId = question.DropDownTypeId.Value };
                    break;
                case (int)QuestionnaireBL.AnswerType.Barcode:
                    answerFragment = new AnswerBarcode();
                    break;
                case (int)QuestionnaireBL.AnswerType.Date:
                    answerFragment = new AnswerDate();
                    break;
                default:
                    return null;
            }

            // Each fragment gets the question, task and instance it answers, with the instance id
            // looked up again for every question.
            answerFragment.CurrentQuestionId = question.Id;
            answerFragment.SelectedTaskId = TaskId;
            answerFragment.InstanceId = QuestionnaireBL.FindInstanceIdByTaskId(TaskId);
            answerFragment.AllowKeyboardIfRequired = true;
            return answerFragment;
        }

        /// <summary>
        /// Saves the answer, refused when it is not valid unless it is skipped, and shows the next question.
        /// </summary>
        private void SaveAnswer(bool skipped)
        {
            // Without an answer fragment, an empty answer is built for this task, instance and
            // question, so a question of such a type can still be stored.
            var answer = AnswerFragment != null
                ? AnswerFragment.Answer
                : new AnswerDTO { TaskId = TaskId, InstanceId = QuestionnaireBL.FindInstanceIdByTaskId(TaskId), QuestionId = Question.Id, Value = string.Empty };
            // Skipped is set before validation on whichever answer object is used, so a skipped
            // answer is stored with its current value unchecked.
            answer.Skipped = skipped;

            // Only non-skipped answers are validated. An invalid one leaves the user on the same
            // question with nothing stored.
            if (!skipped && !QuestionnaireBL.IsAnswerValid(Question, answer.Value))
            {
                DialogManager.DisplayNeutralAlert(Activity, Resources.GetString(Resource.String.InformationTitle), Resources.GetString(Resource.String.msgInvalidAnswer));
                return;
            }

            // A failed insert shows a generic error and also stays on the question.
            if (!QuestionnaireBL.Insert(answer))
            {
                DialogManager.DisplayNeutralAlert(Activity, Resources.GetString(Resource.String.error), Resources.GetString(Resource.String.genericError));
                return;
            }

            // The next question is found from the saved answer. The host is told of the change
            // before the next question is shown, whether or not one exists.
            var next = QuestionnaireBL.GetNextQuestion(answer);
            Listener.OnUpdated();

            if (next != null)
            {
                ShowQuestion(next);
            }
            else
            {
                // On the last question the toast is the only change; that question stays on
                // screen.
                Toast.MakeText(Activity, Resources.GetString(Resource.String.msgNoMoreQuestions), ToastLength.Short).Show();
            }
        }
    }
}

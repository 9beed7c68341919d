/*
 * Runs a questionnaire task on a two-page pager: a list of questions at page 0 and the detail of
 * one question at page 1. The fragments call OnSelected when a question is picked. That call moves
 * to the detail page and hands it the question. OnUpdated makes the list page reload. Both calls
 * find the page fragments by the tag that GetFragmentTag builds.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.View;
using RalviNia.Pda.Sidekick.Adapters;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Screens.Fragments;

namespace RalviNia.Pda.Sidekick.Screens.Tasks
{
    [Activity(Label = "Questionnaire")]
    public class TaskQuestionnaire : TaskScreenBase, IQuestionSelectedListener
    {
        /// <summary>
        /// Pager positions of the question list and the question detail.
        /// </summary>
        private const int ListPage = 0;
        private const int DetailPage = 1;

        private ViewPager Pager { get; set; }

        /// <summary>
        /// Lets the fragments know whether answers can still be changed; this is the same as
        /// CanModify.
        /// </summary>
        public bool QuestionnaireInProgess
        {
            get { return CanModify; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.TaskPager);

            Pager = FindViewById<ViewPager>(Resource.Id.pager);
            Pager.Adapter = new TaskQuestionnaireAdapter(SupportFragmentManager) { TaskId = SelectedTaskId };
        }

        /// <summary>
        /// Finds the question by id and instance version and shows it in the detail fragment after
        /// switching the pager to that page.
        /// </summary>
        public void OnSelected(int questionId, int instanceVersion, int selectedTaskId)
        {
            Pager.SetCurrentItem(DetailPage, true);
            ((QuestionDetail)SupportFragmentManager.FindFragmentByTag(GetFragmentTag(DetailPage))).ShowQuestion(QuestionnaireBL.FindQuestionById(questionId, instanceVersion));
        }

        public void OnUpdated()
        {
            ((QuestionList)SupportFragmentManager.FindFragmentByTag(GetFragmentTag(ListPage))).RefreshData();
        }

        private static string GetFragmentTag(int pos)
        {
            // For example, position 1 gives "android:switcher:<pager id>:1". The lookups succeed
            // only if the adapter tagged its fragments in this form.
            return string.Format("android:switcher:{0}:{1}", Resource.Id.pager, pos);
        }
    }
}

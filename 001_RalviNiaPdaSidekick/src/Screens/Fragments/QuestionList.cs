/*
 * Lists the question statuses of the task given by the "SelectedTaskId" argument. A clicked
 * question is reported to the host activity, which must implement IQuestionSelectedListener. The
 * list is rebuilt on every resume, so answers saved elsewhere show up.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using RalviNia.Pda.Sidekick.Adapters;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Core.BL;
using ListFragment = Android.Support.V4.App.ListFragment;

namespace RalviNia.Pda.Sidekick.Screens.Fragments
{
    /// <summary>
    /// The questions of a questionnaire task with their status; a question clicked is shown in the question detail.
    /// </summary>
    public class QuestionList : ListFragment
    {
        private int TaskId { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            TaskId = Arguments.GetInt("SelectedTaskId");
        }

        public override void OnResume()
        {
            base.OnResume();

            RefreshData();
        }

        public void RefreshData()
        {
            // Each refresh builds a new adapter from a fresh query instead of updating the old
            // one.
            ListAdapter = new QuestionListAdapter(Activity, QuestionnaireBL.FindQuestionInformationByTaskId(TaskId));
        }

        public override void OnListItemClick(ListView l, View v, int position, long id)
        {
            base.OnListItemClick(l, v, position, id);

            // The clicked row's item is read back from the adapter by position. Its task id is
            // passed on along with the question id and version.
            var question = ((QuestionListAdapter)ListAdapter)[position];
            ((IQuestionSelectedListener)Activity).OnSelected(question.QuestionId, question.Version, question.TaskId);
        }
    }
}

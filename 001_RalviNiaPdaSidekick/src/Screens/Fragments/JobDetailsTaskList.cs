/*
 * Lists the tasks of one job and opens a task screen when one is tapped. The job id comes from the
 * "SelectedJobId" argument on first creation and from saved state afterwards, together with the
 * scroll position. Each resume hides the list, loads task information on a background task, then
 * on the UI thread sets the adapter, restores the scroll position and swaps the progress bar for
 * the list. OnPause records the first visible row so the next resume, and any saved state, return
 * to it.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using RalviNia.Pda.Sidekick.Adapters;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Core.BL;
using ListFragment = Android.Support.V4.App.ListFragment;
using RalviNia.Pda.Sidekick.Screens.Dialogs;
using System.Threading.Tasks;

namespace RalviNia.Pda.Sidekick.Screens.Fragments
{
    public class JobDetailsTaskList : ListFragment
    {
        private int JobId { get; set; }
        private int FirstVisiblePosition { get; set; }
        private ProgressBar ActivityProgress { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Arguments must hold "SelectedJobId" on first creation; on recreation the bundle
            // values win.
            JobId = savedInstanceState == null ? Arguments.GetInt("SelectedJobId") : savedInstanceState.GetInt("JobId", JobId);
            // Without saved state this stays 0, so the list opens at the top.
            FirstVisiblePosition = savedInstanceState == null ? FirstVisiblePosition : savedInstanceState.GetInt("FirstVisiblePosition", FirstVisiblePosition);
        }

        public override void OnResume()
        {
            base.OnResume();

            ListView.Visibility = ViewStates.Gone;

            // Written by the background task and read only in the continuation, which runs after
            // that task completes.
            System.Collections.Generic.List<Common.TransferObjects.TaskInformationDTO> taskList = null;
            Task.Factory.StartNew(() =>
            {
                taskList = TaskBL.FindInformationByJobId(JobId);
            }).ContinueWith((t) =>
            {
                // Cleared first so a failed load leaves an empty list rather than the previous
                // adapter.
                ListAdapter = null;
                if (t.IsFaulted)
                    DialogManager.DisplayNeutralAlert(Activity, Resources.GetString(Resource.String.error), Resources.GetString(Resource.String.genericError));
                else
                    ListAdapter = new TaskListAdapter(Activity, taskList);
                // Restores the row recorded in OnPause: if row 12 was first visible when paused,
                // row 12 is placed at the top with offset 0.
                ListView.SetSelectionFromTop(FirstVisiblePosition, 0);

                ActivityProgress.Visibility = ViewStates.Gone;
                ListView.Visibility = ViewStates.Visible;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public override void OnPause()
        {
            base.OnPause();
            FirstVisiblePosition = ListView.FirstVisiblePosition;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.JobDetailsTaskList, container, false);

            ActivityProgress = view.FindViewById<ProgressBar>(Resource.Id.JobList_Progress);
            ActivityProgress.Visibility = ViewStates.Visible;

            return view;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutInt("JobId", JobId);
            outState.PutInt("FirstVisiblePosition", FirstVisiblePosition);
        }

        public override void OnListItemClick(ListView l, View v, int position, long id)
        {
            base.OnListItemClick(l, v, position, id);

            // The adapter's item id is used as the task id; when the factory returns null, nothing
            // is opened.
            var intent = IntentFactory.GetTaskIntent(Activity, (int)id);
            if (intent != null)
                StartActivity(intent);
        }
    }
}

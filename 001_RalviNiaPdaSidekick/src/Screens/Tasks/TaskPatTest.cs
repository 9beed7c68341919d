/*
 * Runs a PAT test task as pages of fragments, with this activity acting as their
 * IPatUpdatedListener. OnCreate loads the task's stored PAT results into PatTest and attaches the
 * section pager. The fragments edit PatTest in place and call OnUpdated after each change.
 * OnUpdated copies PatTest into a PatTestDTO row and into the task's XmlFromPda, then stores both.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.View;
using Android.Widget;
using Newtonsoft.Json;
using RalviNia.Pda.Sidekick.Adapters;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Core.BL.Common;

namespace RalviNia.Pda.Sidekick.Screens.Tasks
{
    [Activity(Label = "PAT Test", Icon = "@drawable/icon_pat_test")]
    public class TaskPatTest : TaskScreenBase, IPatUpdatedListener
    {
        public PatTestResults PatTest { get; private set; }

        /// <summary>
        /// The fragments read this to disable their inputs whenever the task cannot be modified.
        /// </summary>
        public bool DisableAllControls
        {
            get { return !CanModify; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Loaded before the pager is built, so the fragments find PatTest already set when
            // they read it.
            PatTest = TaskBL.FindPatTestByTaskId(SelectedTaskId);

            SetContentView(Resource.Layout.TaskPager);

            var pager = FindViewById<ViewPager>(Resource.Id.pager);
            pager.Adapter = new PatSectionAdapter(SupportFragmentManager) { JobId = SelectedJob.Id };
        }

        /// <summary>
        /// Saves the PAT data on every change: to the PatTest table, which is uploaded, and into the task, where it is validated.
        /// PatTestResults, PatTestDTO and PatTestData hold the same properties under the same names.
        /// </summary>
        public void OnUpdated()
        {
            var patTest = JsonConvert.DeserializeObject<PatTestDTO>(JsonConvert.SerializeObject(PatTest));
            // The JSON copy does not set the task link, so TaskId is set here on every save.
            patTest.TaskId = SelectedTaskId;
            // The task's XmlFromPda is refreshed from the same PatTest as the DTO, so the two
            // stored copies match.
            SaveTaskData(SelectedTask);

            // Because of ||, a failed PAT row save skips the task save. Either failure shows the
            // generic error toast.
            if (!TaskBL.InsertOrUpdate(patTest) || !TaskBL.InsertOrUpdate(SelectedTask))
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.genericError), ToastLength.Short).Show();
            }
        }

        protected override void SaveTaskData(TaskDTO task)
        {
            task.XmlFromPda = Serialisation.Serialise(JsonConvert.DeserializeObject<PatTestData>(JsonConvert.SerializeObject(PatTest)));
        }
    }
}

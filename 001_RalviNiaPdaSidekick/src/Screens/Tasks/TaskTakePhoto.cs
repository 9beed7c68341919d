/*
 * Runs a photo task in the AddEditPhotos layout. The activity implements ICapturePhotos to answer
 * which task the photos belong to, that no question is involved, and to finish the task.
 */
using Android.App;
using Android.OS;
using RalviNia.Pda.Sidekick.Common;

namespace RalviNia.Pda.Sidekick.Screens.Tasks
{
    [Activity(Label = "Take Photos", Icon = "@drawable/TaskTypePhotos")]
    public class TaskTakePhoto : TaskScreenBase, ICapturePhotos
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.AddEditPhotos);
        }

        /// <summary>
        /// Finishing the photo capture completes the task as actioned.
        /// </summary>
        public void OnFinish()
        {
            FinishTask(true, null);
        }

        public int GetSelectedTaskId()
        {
            return SelectedTaskId;
        }

        /// <summary>
        /// Photos taken here belong to the task, not to a question.
        /// </summary>
        public int? GetQuestionId()
        {
            return null;
        }
    }
}

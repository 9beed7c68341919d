/*
 * Runs an uplift task, using the shared task-screen behaviour and showing the task's stock list in
 * the TaskStock layout.
 */
using Android.App;
using Android.OS;

namespace RalviNia.Pda.Sidekick.Screens.Tasks
{
    [Activity(Label = "Uplift")]
    public class TaskUplift : TaskScreenBase
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.TaskStock);
            ShowStockList(Resource.Id.task_stock_frame);
        }
    }
}

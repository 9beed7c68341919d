/*
 * Gives every task screen the same life cycle. Opening a task starts its job if that is allowed,
 * then starts the task. LoadTask reads the task, its job and CanModify, and runs again after any
 * step that may change stored data. The options menu shows only the actions the task business
 * layer allows, and it launches other screens. Their results come back through OnActivityResult,
 * which saves stock, photos or comments. FinishTask lets the subclass write its data through
 * SaveTaskData and hands the task to TaskBL.FinishTask. It then reacts to the status: moving to
 * the next task, asking the PAT questions and retrying, or showing a message.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.Constants;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Core.BL.Enums;
using RalviNia.Pda.Sidekick.Screens.Fragments;

namespace RalviNia.Pda.Sidekick.Screens.Tasks
{
    /// <summary>
    /// What every task screen shares: the task is started when it is opened and is read only unless it can be modified,
    /// the options menu offers the task's actions (photos, comments, abort, stock, finish) as the task allows them,
    /// and a finished task moves on to the next unactioned task of the job.
    /// </summary>
    public abstract class TaskScreenBase : FragmentActivity
    {
        #region Screen Variables

        /// <summary>
        /// Read from the intent extra; it is 0 when the extra is absent.
        /// </summary>
        protected int SelectedTaskId { get; private set; }
        /// <summary>
        /// SelectedTask, SelectedJob and CanModify are replaced together each time LoadTask runs.
        /// </summary>
        protected TaskDTO SelectedTask { get; private set; }
        protected JobDTO SelectedJob { get; private set; }
        protected bool CanModify { get; private set; }
        /// <summary>
        /// Computed through a project lookup on every read, so it needs SelectedJob to be loaded
        /// first.
        /// </summary>
        protected int ClientId { get { return ProjectBL.FindById(SelectedJob.ProjectId).ClientId; } }
        /// <summary>
        /// Stays null unless a subclass calls ShowStockList.
        /// </summary>
        private TaskStockList StockList { get; set; }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Subclasses call this first and then use SelectedTask and CanModify. Those are only set
        /// by the LoadTask call at the end of this method.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SelectedTaskId = Intent.GetIntExtra(IntentKeys.SelectedTaskId, 0);

            // Working on a task of a job not yet started starts the job, with its first task
            var job = JobBL.FindById(TaskBL.FindById(SelectedTaskId).JobId);
            // Because of &&, Start runs only when CanStartJob allows it. The first unactioned task
            // is started only when the job start succeeds.
            if (JobBL.CanStartJob(job) && JobBL.Start(job.Id))
            {
                TaskBL.StartNextUnactionedTask(job.Id);
            }

            // The task is read again here rather than reusing the earlier lookup, so any change
            // made by starting the job is seen.
            TaskBL.AttemptStartTask(TaskBL.FindById(SelectedTaskId));
            LoadTask();

            // Add back button to actionbar
            ActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        /// <summary>
        /// CanModify can change after a LoadTask in OnActivityResult or FinishTask, so the stock
        /// list's Enabled state is reapplied each time the screen comes back.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            if (StockList != null)
            {
                StockList.Enabled = CanModify;
            }
        }

        /// <summary>
        /// Each action is shown only when TaskBL allows it for the current task and job. Finish is
        /// shown only while the task can be modified.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            base.OnCreateOptionsMenu(menu);

            MenuInflater.Inflate(Resource.Menu.task_menu, menu);

            menu.FindItem(Resource.Id.menu_finish_task).SetVisible(CanModify);
            menu.FindItem(Resource.Id.menu_add_stock).SetVisible(TaskBL.CanAddStock(SelectedTask, SelectedJob));
            menu.FindItem(Resource.Id.menu_take_photo).SetVisible(TaskBL.CanTakePhoto(SelectedTask, SelectedJob));
            menu.FindItem(Resource.Id.menu_attach_photo).SetVisible(TaskBL.CanAttachPhoto(SelectedTask, SelectedJob));
            menu.FindItem(Resource.Id.menu_abort_task).SetVisible(TaskBL.CanAbortTask(SelectedTask, SelectedJob));

            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The action bar's back arrow closes the screen without saving or finishing the task.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }

            switch (item.ItemId)
            {
                case Resource.Id.menu_finish_task:
                    // Finishing from the menu completes the task as actioned, with no PAT answers
                    // yet.
                    FinishTask(true, null);
                    return true;
                case Resource.Id.menu_add_stock:
                    var userId = PreferenceManager.GetLoggedInUserId(this);
                    // The chosen stock comes back as the "StockId" extra in OnActivityResult.
                    StartActivityForResult(IntentFactory.StockSelectionScreen(this, ClientId, userId, StockBL.StockFilter.All), (int)RequestCodes.AddStock);
                    return true;
                case Resource.Id.menu_take_photo:
                    StartActivity(IntentFactory.CapturePhotosScreen(this, SelectedTaskId));
                    return true;
                case Resource.Id.menu_attach_photo:
                    StartActivityForResult(IntentFactory.GallerySelectionScreen(this), (int)RequestCodes.AttachPhoto);
                    return true;
                case Resource.Id.menu_task_photos:
                    StartActivity(IntentFactory.TaskGalleryScreen(this, SelectedTaskId, CanModify));
                    return true;
                case Resource.Id.menu_task_comments:
                    // The last argument tells the comments screen whether it is being used to
                    // abort. The abort request code makes the result also finish the task.
                    StartActivityForResult(IntentFactory.EngineerCommentsScreen(this, SelectedJob.Id, SelectedTaskId, false), (int)RequestCodes.NormalEngineerComments);
                    return true;
                case Resource.Id.menu_abort_task:
                    StartActivityForResult(IntentFactory.EngineerCommentsScreen(this, SelectedJob.Id, SelectedTaskId, true), (int)RequestCodes.AbortEngineerComments);
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Cancelled or failed results are ignored. On success, the task and job are reloaded
        /// first, so the cases below work on current stored data.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (resultCode != Result.Ok)
            {
                return;
            }

            LoadTask();

            switch ((RequestCodes)requestCode)
            {
                case RequestCodes.AddStock:
                    // Stores a locally created link between the task and the chosen stock; StockId
                    // is 0 if the extra is missing. The list is then refreshed to show it.
                    TaskBL.InsertOrUpdate(new TaskStockDTO { TaskId = SelectedTaskId, StockId = data.GetIntExtra("StockId", 0), CreatedLocally = true });
                    StockList.RefreshData();
                    break;
                case RequestCodes.AttachPhoto:
                    // Saves the picked gallery image as an engineer-created image file of the
                    // task. A toast reports whether that worked.
                    var saved = ImagingManager.SavePhoto(new SavePhotoRequest(SelectedTaskId, data.Data.Path, TaskBL.TaskFileType.Image) { CreationType = TaskBL.TaskFileCreationType.Engineer });
                    Toast.MakeText(this, Resources.GetString(saved ? Resource.String.formSaved : Resource.String.msgErrPhotoProcess), ToastLength.Short).Show();
                    break;
                case RequestCodes.NormalEngineerComments:
                    SaveComments(data);
                    break;
                case RequestCodes.AbortEngineerComments:
                    SaveComments(data);
                    // An abort saves the comments first and then finishes the task as not
                    // actioned.
                    FinishTask(false, null);
                    break;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Shows the task's stock list in the given container of the screen's layout.
        /// </summary>
        protected void ShowStockList(int containerViewId)
        {
            // The new fragment replaces whatever the container held. OnResume later keeps its
            // Enabled state in step with CanModify.
            StockList = new TaskStockList(SelectedTaskId);
            StockList.SetTaskId(SelectedTaskId, PreferenceManager.GetLoggedInUserId(this));
            SupportFragmentManager.BeginTransaction().Replace(containerViewId, StockList).Commit();
        }

        /// <summary>
        /// Writes what the screen holds into the task before it is finished.
        /// </summary>
        protected virtual void SaveTaskData(TaskDTO task)
        {
        }

        /// <summary>
        /// Finishes the task, actioned (completed) or not (aborted), asking the PAT questions when they are required.
        /// A finished task moves on to the next unactioned task of the job, or back to the job when none is left.
        /// </summary>
        protected void FinishTask(bool actioned, Dictionary<TaskBL.ActionConfirmation, bool> confirmation)
        {
            // Reloads first so the flags and the subclass data are set on a fresh copy of the
            // task. The second LoadTask picks up what TaskBL.FinishTask stored.
            LoadTask();
            SelectedTask.Actioned = actioned;
            SelectedTask.Finished = DateTime.Now;
            SaveTaskData(SelectedTask);

            string message;
            var result = TaskBL.FinishTask(SelectedTask, confirmation, out message);
            LoadTask();

            switch (result.Status)
            {
                case FinishTaskStatus.TaskCompleted:
                    // Opens the next unactioned task of the job. If LoadNextUnactionedTask returns
                    // null, it opens the job details instead. Either way this screen closes.
                    StartActivity(IntentFactory.LoadNextUnactionedTask(this, SelectedJob.Id) ?? IntentFactory.JobDetailsScreen(this, SelectedJob.Id));
                    Finish();
                    break;
                case FinishTaskStatus.PerformPatNowConfirmationRequired:
                    // ConfirmPat asks the questions and then calls FinishTask again with the
                    // answers. That call can return TaskCompleted.
                    ConfirmPat(actioned);
                    break;
                case FinishTaskStatus.ValidationFail:
                    // A validation failure is shown as information. Any other status is shown as
                    // an error, both with TaskBL's message.
                    DialogManager.DisplayNeutralAlert(this, Resources.GetString(Resource.String.InformationTitle), message);
                    break;
                default:
                    DialogManager.DisplayNeutralAlert(this, Resources.GetString(Resource.String.error), message);
                    break;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reads the task and its job again, and whether the task can be modified.
        /// </summary>
        private void LoadTask()
        {
            // The job is found through the task's JobId, so a task always comes with its own job.
            SelectedTask = TaskBL.FindById(SelectedTaskId);
            SelectedJob = JobBL.FindById(SelectedTask.JobId);
            CanModify = TaskBL.CanModify(SelectedTask, SelectedJob);
        }

        /// <summary>
        /// Both the job's and the task's comments come from the same result. Because of &amp;&amp;,
        /// the task is not saved when the job save fails.
        /// </summary>
        private void SaveComments(Intent data)
        {
            SelectedJob.EngineerComments = data.GetStringExtra(IntentKeys.JobComments);
            SelectedTask.EngineerComments = data.GetStringExtra(IntentKeys.TaskComments);

            var saved = JobBL.InsertOrUpdate(SelectedJob) && TaskBL.InsertOrUpdate(SelectedTask);
            Toast.MakeText(this, Resources.GetString(saved ? Resource.String.formSaved : Resource.String.genericError), ToastLength.Short).Show();
        }

        /// <summary>
        /// Asks in two steps. Yes to "PAT required?" then asks "perform now?", where Yes gives
        /// (true, true) and No gives (true, false). No to the first question gives (false, false).
        /// Each path calls FinishTask again with the answers.
        /// </summary>
        private void ConfirmPat(bool actioned)
        {
            var yes = Resources.GetString(Resource.String.yes);
            var no = Resources.GetString(Resource.String.no);
            var title = Resources.GetString(Resource.String.confirm);

            DialogManager.DisplayTwoButtonAlert(this, title, Resources.GetString(Resource.String.PatRequiredQuestion),
                (sender, args) => DialogManager.DisplayTwoButtonAlert(this, title, Resources.GetString(Resource.String.PatPerformNowQuestion),
                    (o, e) => FinishTask(actioned, PatConfirmation(true, true)),
                    (o, e) => FinishTask(actioned, PatConfirmation(true, false)), null, yes, no),
                (sender, args) => FinishTask(actioned, PatConfirmation(false, false)), null, yes, no);
        }

        /// <summary>
        /// Both keys are always present, so TaskBL gets an answer for each PAT confirmation.
        /// </summary>
        private static Dictionary<TaskBL.ActionConfirmation, bool> PatConfirmation(bool requiresPat, bool performPatNow)
        {
            return new Dictionary<TaskBL.ActionConfirmation, bool>
            {
                { TaskBL.ActionConfirmation.RequiresPAT, requiresPat },
                { TaskBL.ActionConfirmation.PerformPATNow, performPatNow }
            };
        }

        #endregion
    }
}

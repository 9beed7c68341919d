/*
 * Runs background sync work and reports it through static handler fields: job download, job
 * upload, database upload, log file upload and single file download. Each operation has an
 * in-progress flag that makes a second start return at once while one is running, and a stored
 * result passed to its completion handler. Awaits resume on the captured context, so completion
 * handlers fire there. It also starts and cancels the scheduled notification broadcaster.
 */
namespace RalviNia.Pda.Sidekick.Common
{
    using System;
    using System.Threading.Tasks;

    using Android.Content;

    using RalviNia.Pda.Sidekick.Core.BL;

    public static class ThreadManager
    {
        #region Constants

        /// <summary>
        /// These handlers are public fields, not events, so any code can add, replace or clear
        /// them. A null handler is simply skipped.
        /// </summary>
        public static EventHandler<ActionProgressEventArgs> OnJobDownloadProgress;

        public static EventHandler<ActionResultEventArgs<bool>> OnJobDownloadComplete;

        public static EventHandler<ActionProgressEventArgs> OnJobUploadProgress;

        public static EventHandler<ActionResultEventArgs<DataSyncronisationBL.UploadResult>> OnJobUploadComplete;

        public static EventHandler<ActionProgressEventArgs> OnDatabaseUploadProgress;

        public static EventHandler<ActionResultEventArgs<bool>> OnDatabaseUploadComplete;

        public static EventHandler<ActionResultEventArgs<bool>> OnLogFileUploadComplete;

        public static EventHandler<ActionProgressEventArgs> OnFileDownloadProgress;

        public static EventHandler<ActionResultEventArgs<bool>> OnFileDownloadComplete;
        #endregion

        #region Public Properties

        /// <summary>
        /// The InProgress flags are plain statics with no locking. The overlap guard therefore
        /// holds only while Start calls come from one thread, such as the UI thread.
        /// </summary>
        public static bool JobDownloadInProgress { get; private set; }

        private static bool JobDownloadResult { get; set; }

        public static bool JobUploadInProgress { get; private set; }

        private static DataSyncronisationBL.UploadResult JobUploadResult { get; set; }

        public static bool DatabaseUploadInProgress { get; private set; }

        private static bool DatabaseUploadResult { get; set; }

        public static bool LogFileUploadInProgress { get; private set; }

        private static bool LogFileUploadResult { get; set; }

        public static bool FileDownloadInProgress { get; private set; }

        private static bool FileDownloadResult { get; set; }

        private static ralvinia.pda.sidekick.ScheduledBroadcaster ScheduledTask { get; set; }

        #endregion
        
        #region Public Methods

        public static async Task StartDownloadingJobs(int userId)
        {
            try
            {
                // A call while a download is running returns without raising any handler.
                if (JobDownloadInProgress)
                {
                    return;
                }

                JobDownloadInProgress = true;
                // The download runs on the thread pool. ConfigureAwait(true) resumes on the
                // calling context, so the completion handler runs on the UI thread when the
                // download was started from it.
                JobDownloadResult = await Task.Run(() => DataSyncronisationBL.DownloadData(ManagedDownloadProgress, userId)).ConfigureAwait(true);
                ManagedDownloadCompleted();
            }
            catch (Exception ex)
            {
                // On an exception the result becomes false and the completion handler still fires,
                // so listeners learn that the download ended.
                Logging.SaveException(ex);
                JobDownloadResult = false;
                ManagedDownloadCompleted();
            }
        }

        /// <summary>
        /// Forwards each progress report to whichever handler is set at that moment.
        /// </summary>
        private static void ManagedDownloadProgress(object sender, ActionProgressEventArgs e)
        {
            if (OnJobDownloadProgress != null)
            {
                OnJobDownloadProgress(sender, e);
            }
        }

        private static void ManagedDownloadCompleted()
        {
            JobDownloadInProgress = false;
            OnJobDownloadComplete?.Invoke(null, new ActionResultEventArgs<bool> { Result = JobDownloadResult });
        }

        public static async Task StartUploadingJobs(int userId)
        {
            try
            {
                if (JobUploadInProgress)
                {
                    return;
                }

                JobUploadInProgress = true;
                // The bool from UploadJobs becomes Success or Fail, and no other UploadResult
                // value is produced here.
                JobUploadResult = await Task.Run(() => DataSyncronisationBL.UploadJobs(ManagedUploadProgress, userId) ? DataSyncronisationBL.UploadResult.Success : DataSyncronisationBL.UploadResult.Fail).ConfigureAwait(true);
                ManagedUploadCompleted();
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                // As with download, a failure still raises the completion handler, this time with
                // Fail.
                JobUploadResult = DataSyncronisationBL.UploadResult.Fail;
                ManagedUploadCompleted();
            }
        }

        private static void ManagedUploadProgress(object sender, ActionProgressEventArgs e)
        {
            if (OnJobUploadProgress != null)
            {
                OnJobUploadProgress(sender, e);
            }
        }

        private static void ManagedUploadCompleted()
        {
            JobUploadInProgress = false;
            OnJobUploadComplete?.Invoke(null, new ActionResultEventArgs<DataSyncronisationBL.UploadResult> { Result = JobUploadResult });
        }

        /// <summary>
        /// Only a broadcaster started through StartNotificationTask can be cancelled. The reference
        /// is kept after cancelling.
        /// </summary>
        public static void StopNotificationTask(Context context)
        {
            if (ScheduledTask != null)
            {
                ScheduledTask.Cancel(context);
            }
        }

        public static void StartNotificationTask(Context context)
        {
            var extras = new Android.OS.Bundle();
            var userId = PreferenceManager.GetLoggedInUserId(context);
            // Replaces any earlier broadcaster reference, passing an empty bundle and the
            // logged-in user id read from preferences.
            ScheduledTask = new ralvinia.pda.sidekick.ScheduledBroadcaster(context, extras, 10, userId);
        }

        public static async Task StartUploadDatabase(int userId, string username, string hashedPassword)
        {
            try
            {
                if (DatabaseUploadInProgress)
                {
                    return;
                }

                DatabaseUploadInProgress = true;
                DatabaseUploadResult = await Task.Run(() => GeneralBL.UploadDatabase(ManagedUploadDatabaseProgress, username, hashedPassword, userId, 0)).ConfigureAwait(true);
                ManagedDatabaseUploadCompleted();
            }
            catch (Exception ex)
            {
                // Unlike job download and upload, an error here only clears the flag. No
                // completion handler is raised, so listeners receive no result.
                Logging.SaveException(ex);
                DatabaseUploadInProgress = false;
            }
        }

        private static void ManagedUploadDatabaseProgress(object sender, ActionProgressEventArgs e)
        {
            if (OnDatabaseUploadProgress != null)
            {
                OnDatabaseUploadProgress(sender, e);
            }
        }

        private static void ManagedDatabaseUploadCompleted()
        {
            DatabaseUploadInProgress = false;
            OnDatabaseUploadComplete?.Invoke(null, new ActionResultEventArgs<bool> { Result = DatabaseUploadResult });
        }

        public static async Task StartUploadLogFiles(string username, string hashedPassword)
        {
            try
            {
                if (LogFileUploadInProgress)
                {
                    return;
                }

                LogFileUploadInProgress = true;
                // The log upload is awaited directly rather than through Task.Run.
                LogFileUploadResult = await Logging.UploadExceptions(username, hashedPassword).ConfigureAwait(true);
                ManagedLogFileUploadCompleted();
            }
            catch (Exception ex)
            {
                // As with database upload, an exception clears the flag without raising the
                // completion handler.
                Logging.SaveException(ex);
                LogFileUploadInProgress = false;
            }
        }

        private static void ManagedLogFileUploadCompleted()
        {
            LogFileUploadInProgress = false;
            OnLogFileUploadComplete?.Invoke(null, new ActionResultEventArgs<bool> { Result = LogFileUploadResult });
        }

        public static async Task StartDownloadFile(string fullWebPath, string localPath)
        {
            try
            {
                if (FileDownloadInProgress)
                {
                    return;
                }

                FileDownloadInProgress = true;
                // A second call while a file download is running is dropped, not queued, so its
                // path is never fetched.
                FileDownloadResult = await IO.DownloadFile(fullWebPath, localPath).ConfigureAwait(true);
                ManagedFileDownloadCompleted();
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                FileDownloadInProgress = false;
            }
        }

        private static void ManagedFileDownloadCompleted()
        {
            FileDownloadInProgress = false;
            OnFileDownloadComplete?.Invoke(null, new ActionResultEventArgs<bool> { Result = FileDownloadResult });
        }
        #endregion
    }
}

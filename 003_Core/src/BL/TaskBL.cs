using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL.Common;
using RalviNia.Pda.Sidekick.Core.BL.Enums;
using RalviNia.Pda.Sidekick.Core.BL.Results;
using RalviNia.Pda.Sidekick.Core.DAL;

namespace RalviNia.Pda.Sidekick.Core.BL
{
    public class TaskBL
    {
        /// <summary>
        /// Task type enumeration that defines all of the tasks allowed to be created locally.
        /// </summary>
        public enum TaskType
        {
            /// <summary>
            /// These values are the TypeId stored on tasks and tested throughout this class. They
            /// are numbered explicitly, so keep each number fixed.
            /// </summary>
            Maintenance = 1,
            PatTest = 2,
            Refurbishment = 3,
            Installation = 4,
            Repair = 5,
            TakePhotos = 6,
            PatSurvey = 7,
            DeliverItems = 8,
            Signature = 9,
            Branding = 10,
            StoreDev = 11,
            Questionnaire = 12,
            Uplift = 13,
            JobAbort = 14,
            MiniCool = 15,
            Merchandising = 16,
            EquipmentSurvey = 17,
            TeletrackQuestionnaire = 18,
            Order = 19
        }

        /// <summary>
        /// Matched against TaskFileTypeId. Only Image files drive the task's PhotoTaken flag.
        /// </summary>
        public enum TaskFileType
        {
            Image=1,
            Signature=2,
            AssetLabel=3
        }

        /// <summary>
        /// How a task file came about: taken by the engineer, or a label printed on the PDA.
        /// </summary>
        public enum TaskFileCreationType
        {
            Engineer = 1,
            PdaLabelPrint = 2
        }

        /// <summary>
        /// Keys of the confirmation dictionary FinishTask needs for Installation and Repair tasks
        /// on a job with no PatTest task.
        /// </summary>
        public enum ActionConfirmation
        {
            RequiresPAT,
            PerformPATNow
        }

        public static bool InsertOrUpdate(List<PhotoTaskDTO> photoTask) { return PhotoTaskDAL.InsertOrUpdate(photoTask); }

        public static bool UpdateTaskId(int oldTaskId, int newTaskId) { return TaskDAL.UpdateTaskId(oldTaskId, newTaskId); }

        public static bool InsertOrUpdate(TaskDTO task)
        {
            List<TaskDTO> tasks = new List<TaskDTO>();
            tasks.Add(task);

            return InsertOrUpdate(tasks);
        }

        public static bool InsertOrUpdate(List<TaskDTO> task) { return TaskDAL.InsertOrUpdate(task); }

        /// <summary>
        /// A new row is inserted; an existing row is replaced by a delete followed by an insert.
        /// </summary>
        public static bool InsertOrUpdate(TaskStockDTO taskStock)
        {
            TaskStockDTO currentTaskStock = TaskStockDAL.FindByTaskId(taskStock.TaskId, taskStock.StockId);

            if (currentTaskStock == null)
            {
                List<TaskStockDTO> newTaskStock = new List<TaskStockDTO>();
                newTaskStock.Add(taskStock);

                return InsertOrUpdate(newTaskStock);
            }
            else
            {
                // These two are carried over from the stored row, so any values the caller set for
                // them are discarded.
                taskStock.CreatedLocally = currentTaskStock.CreatedLocally;
                taskStock.QuantityRequested = currentTaskStock.QuantityRequested;

                // Delete the old stock
                TaskStockDAL.DeleteByTaskStock(taskStock.TaskId, taskStock.StockId);

                // Add the new stock
                List<TaskStockDTO> newTaskStock = new List<TaskStockDTO>();
                newTaskStock.Add(taskStock);

                return InsertOrUpdate(newTaskStock);
            }
        }

        public static bool InsertOrUpdate(List<TaskStockDTO> taskStock) { return TaskStockDAL.InsertOrUpdate(taskStock); }

        public static bool InsertOrUpdate(TaskQuestionnaireDTO taskQuestionnaire)
        {
            List<TaskQuestionnaireDTO> newTaskQuestionnaire = new List<TaskQuestionnaireDTO>();
            newTaskQuestionnaire.Add(taskQuestionnaire);

            return InsertOrUpdate(newTaskQuestionnaire);
        }

        public static bool InsertOrUpdate(List<TaskQuestionnaireDTO> taskQuestionnaire) { return TaskQuestionnaireDAL.InsertOrUpdate(taskQuestionnaire); }

        public static bool InsertOrUpdate(TaskFileDTO taskFile) { return TaskFileDAL.InsertOrUpdate(taskFile); }

        public static bool InsertOrUpdate(PatTestDTO patTest) { return PatTestDAL.InsertOrUpdate(patTest); }

        public static bool DeleteTaskFileById(int taskFileId, int? questionId)
        {
            try
            {
                // The task id is read before the delete because it can no longer be found from the
                // file once the file is gone.
                int taskId = TaskFileDAL.FindTaskIdById(taskFileId);

                // Delete the taskfile
                bool result = TaskFileDAL.DeleteById(taskFileId);
                if (!result)
                {
                    return false;
                }

                // Find the current number of taskfiles for the given task
                int count = TaskFileDAL.Count(taskId, (int)TaskBL.TaskFileType.Image);
                // Only image files count here. A task left with just signatures or labels still
                // has PhotoTaken cleared.
                if (count > 0)
                {
                    // Leave the task as is
                    return true;
                }
                else
                {
                    // Get the task 
                    TaskDTO task = TaskBL.FindById(taskId);

                    // We need to mark the task as no longer having a photo
                    task.PhotoTaken = false;

                    return TaskDAL.InsertOrUpdate(task);
                }
            }
            catch (Exception e)
            {
                Logging.SaveException(e, string.Format("TaskFileId: {0}", taskFileId));

                // Just return false here if we fail the above
                return false;
            }
        }

        public static bool DeleteByJob(int jobId)
        {
            List<int> jobIds = new List<int>();
            jobIds.Add(jobId);

            return DeleteByJob(jobIds);
        }

        public static bool DeleteByJob(List<int> jobIds)
        {
            // Null, an empty list, or jobs with no tasks all count as success with nothing
            // deleted.
            if (jobIds == null || !jobIds.Any())
            {
                return true;
            }

            // Everything that refers to these tasks is removed before the tasks themselves, which
            // go last by job id. The first failing step returns false, and earlier deletes stay
            // done.
            List<int> taskIds = TaskDAL.FindByJobId(jobIds).Select(t => t.Id).ToList();

            if (!taskIds.Any())
            {
                return true;
            }

            // Remove the task stock
            if (!TaskStockDAL.DeleteByTask(taskIds))
            {
                return false;
            }

            // Cleanup the taskfiles
            if (!TaskFileDAL.DeleteByTask(taskIds))
            {
                return false;
            }

            // Cleanup the photo tasks
            if (!PhotoTaskDAL.DeleteById(taskIds))
            {
                return false;
            }

            // Remove the answers for this task
            if (!AnswerDAL.DeleteByTask(taskIds))
            {
                return false;
            }

            // Get the task questionnaire before we delete it
            List<int> instanceIds = TaskQuestionnaireDAL.FindByTaskId(taskIds).Select(tq => tq.InstanceId).ToList();

            // Remove the task questionnaire
            if (!TaskQuestionnaireDAL.DeleteByTask(taskIds))
            {
                return false;
            }

            // Remove the pat test
            if (!PatTestDAL.Delete(taskIds))
            {
                return false;
            }

            // Remove the prepopulated questions
            if (instanceIds.Any())
            {
                // Skipped when no questionnaire existed, so an empty id list never reaches the
                // delete.
                if (!QuestionPrePopulationDAL.DeleteByInstanceId(instanceIds))
                {
                    return false;
                }
            }

            return TaskDAL.DeleteByJob(jobIds);
        }

        /// <summary>
        /// Returns a job's tasks to their unstarted state. It clears progress fields and files,
        /// blanks installed quantities, drops stock rows and tasks made on the device, clears
        /// answers and PAT tests, and resets questionnaire progress. It stops at the first failing
        /// save.
        /// </summary>
        public static bool ResetByJob(int jobId)
        {
            // Reset the task
            List<TaskDTO> tasks = TaskDAL.FindByJobId(jobId);
            List<int> taskIds = tasks.Select(t => t.Id).ToList();

            tasks.ForEach(t =>
            {
                t.Actioned = null;
                t.EngineerComments = string.Empty;
                t.Finished = null;
                t.PhotoTaken = false;
                t.Started = null;
                t.PhotoTaken = false;
                t.XmlFromPda = string.Empty;
            });

            if (!TaskDAL.InsertOrUpdate(tasks))
            {
                return false;
            }

            // Cleanup the taskfiles
            if (!TaskFileDAL.DeleteByTask(taskIds))
            {
                return false;
            }

            List<TaskStockDTO> taskStock = TaskStockDAL.FindByTaskId(taskIds);

            taskStock.ForEach(ts =>
            {
                ts.QuantityInstalled = null;
            });

            // Taken from the same objects before they are saved, so these rows are first updated
            // and then deleted.
            List<TaskStockDTO> localTaskStock = taskStock.Where(ts => ts.CreatedLocally).ToList();

            if(!TaskStockDAL.InsertOrUpdate(taskStock))
            {
                return false;
            }

            if (!TaskStockDAL.Delete(localTaskStock))
            {
                return false;
            }

            // Remove the answers for this task
            if (!AnswerDAL.DeleteByTask(taskIds))
            {
                return false;
            }

            // Remove the pat test
            if (!PatTestDAL.Delete(taskIds))
            {
                return false;
            }

            List<TaskQuestionnaireDTO> taskQuestionnaire = TaskQuestionnaireDAL.FindByTaskId(taskIds);

            if (taskQuestionnaire.Any())
            {
                taskQuestionnaire.ForEach(i =>
                {
                    i.LastAnsweredQuestionId = null;
                });

                if (!TaskQuestionnaireDAL.InsertOrUpdate(taskQuestionnaire))
                {
                    return false;
                }
            }

            // Remove the negative tasks (due to local task creation)
            List<int> negativeTaskIds = tasks.Where(t => t.Id < 0).Select(t => t.Id).ToList();
            // Negative ids come from GetNextNewId, so these are the tasks CreateTask made on the
            // device.
            if (negativeTaskIds.Any())
            {
                if (!TaskDAL.DeleteById(negativeTaskIds))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A task not started gives NotApplicable. Completed is tested before Aborted, so a task
        /// flagged as both is Green.
        /// </summary>
        public static ServiceLevelResult CurrentServiceLevel(TaskInformationDTO task)
        {
            // If the task has not been started then we are not applicable
            if (!task.Started.HasValue)
            {
                return ServiceLevelResult.NotApplicable;
            }

            if (task.Completed)
            {
                return ServiceLevelResult.Green;
            }

            if (task.Aborted)
            {
                return ServiceLevelResult.Red;
            }

            return ServiceLevelResult.Amber;
        }

        public static ServiceLevelResult CurrentServiceLevel(TaskStockInformationDTO taskStock)
        {
            // If we do not have an installation quantity then we are not applicable
            if (!taskStock.QuantityInstalled.HasValue)
            {
                return ServiceLevelResult.NotApplicable;
            }

            // Get the absolute value on both here to deal with replacement scenarios
            int quantityRequested = Math.Abs(taskStock.QuantityRequested);
            int quantityInstalled = Math.Abs(taskStock.QuantityInstalled.Value);

            // Example: requested -2 and installed 2 match and give Green. A request of 0 is Green
            // whatever was installed; any other mismatch is Red.
            if (quantityInstalled == quantityRequested)
            {
                return ServiceLevelResult.Green;
            }
            else if ((quantityInstalled != quantityRequested) && (quantityRequested == 0))
            {
                return ServiceLevelResult.Green;
            }
            else if ((quantityInstalled != quantityRequested) && (quantityRequested != 0))
            {
                return ServiceLevelResult.Red;
            }

            return ServiceLevelResult.NotApplicable;
        }

        public static bool CanModify(int taskId)
        {
            TaskDTO task = TaskBL.FindById(taskId);
            JobDTO job = JobBL.FindById(task.JobId);

            return CanModify(task, job);
        }

        /// <summary>
        /// A task is editable only while the job is in progress and the task is started but not
        /// finished. CanAddStock, CanTakePhoto, CanAbortTask and CanAttachPhoto repeat these checks
        /// and add their own.
        /// </summary>
        public static bool CanModify(TaskDTO task, JobDTO job)
        {
            // If our job is not commenced then we cannot modify the task
            if (job.StatusId != (int)JobBL.JobStatus.InProgress)
            {
                return false;
            }

            // If the task has not been started then we cannot modify it
            if (!task.Started.HasValue)
            {
                return false;
            }

            // If the task has been finished then we cannot modify it
            if (task.Finished.HasValue)
            {
                return false;
            }

            return true;
        }

        public static bool CanAddStock(TaskDTO task, JobDTO job)
        {
            // If our job is not commenced then we cannot add additional stock
            if (job.StatusId != (int)JobBL.JobStatus.InProgress)
            {
                return false;
            }

            // Only these types take extra stock. The type is checked after the job, start and
            // finish checks.
            int[] validTypes = new int[] { (int)TaskType.Maintenance, (int)TaskType.Refurbishment, (int)TaskType.Installation, (int)TaskType.Repair, (int)TaskType.Branding, (int)TaskType.DeliverItems, (int)TaskType.Uplift };

            // If the task has not been started then we cannot modify it
            if (!task.Started.HasValue)
            {
                return false;
            }

            // If the task has been finished then we cannot modify it
            if (task.Finished.HasValue)
            {
                return false;
            }

            // Check if this is a task that can have additional stock
            if (!validTypes.Contains(task.TypeId))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null instead of starting when the task is already started, the job is not in
        /// progress, or the job has any JobAbort task. It also returns null when no started task
        /// holds the ordinal just below. The lowest ordinal never has such a task, so the first
        /// task is never started here.
        /// </summary>
        public static TaskDTO AttemptStartTask(TaskDTO task)
        {
            if (task.Started.HasValue)
            {
                return null;
            }

            // Find the job, check we are commenced
            JobDTO job = JobBL.FindById(task.JobId);
            if (job.StatusId != (int)JobBL.JobStatus.InProgress)
            {
                return null;
            }

            // Find the other tasks for this job
            List<TaskDTO> tasks = FindByJobId(task.JobId);

            // If we have any job abort tasks on this job then we cannot start the task
            if (tasks.Any(t => t.TypeId == (int)TaskType.JobAbort))
            {
                return null;
            }

            // Get all the tasks that have been started
            bool previousTasksStarted = tasks.Where(t => t.Started.HasValue).Select(t => t.Ordinal).Contains(task.Ordinal - 1);
            if (!previousTasksStarted)
            {
                return null;
            }

            return StartTask(task.Id);
        }

        public static bool CanTakePhoto(TaskDTO task, JobDTO job)
        {
            // If our job is not commenced then we cannot take photos
            if (job.StatusId != (int)JobBL.JobStatus.InProgress)
            {
                return false;
            }

            int[] invalidTypes = new int[] { (int)TaskType.Signature };

            // If the task has not been started then we cannot modify it
            if (!task.Started.HasValue)
            {
                return false;
            }

            // If the task has been finished then we cannot modify it
            if (task.Finished.HasValue)
            {
                return false;
            }

            // Check if this is a task that can have photos taken
            if (invalidTypes.Contains(task.TypeId))
            {
                return false;
            }

            return true;
        }

        public static bool CanAbortTask(TaskDTO task, JobDTO job)
        {
            // Check that the job has been commenced
            if (job.StatusId != (int)JobBL.JobStatus.InProgress)
            {
                return false;
            }

            // If we have not yet been started then we cannot abort a task
            if (!task.Started.HasValue)
            {
                return false;
            }

            if (task.Finished.HasValue)
            {
                return false;
            }

            // Do not allow JobAbort tasks to be aborted
            if (task.TypeId == (int)TaskType.JobAbort)
            {
                return false;
            }

            return true;
        }

        public static bool CanAttachPhoto(TaskDTO task, JobDTO job)
        {
            // If our job is not commenced then we cannot attach photos
            if (job.StatusId != (int)JobBL.JobStatus.InProgress)
            {
                return false;
            }

            // If the task has not been started then we cannot modify it
            if (!task.Started.HasValue)
            {
                return false;
            }

            // If the task has been finished then we cannot modify it
            if (task.Finished.HasValue)
            {
                return false;
            }

            // We cannot attach a photos to signature tasks
            if (task.TypeId == (int)TaskType.Signature)
            {
                return false;
            }

            return true;
        }

        public static List<TaskInformationDTO> FindInformationByJobId(int jobId)
        {
            // Sorted by Ordinal, then Id, so tasks sharing an ordinal come in a fixed order, with
            // device-made negative ids first.
            return ViewDAL.FindTaskInformationByJobId(jobId).OrderBy(t => t.Ordinal).ThenBy(t => t.Id).ToList();
        }

        public static List<TaskDTO> FindByJobId(int jobId)
        {
            return TaskDAL.FindByJobId(jobId).OrderBy(t => t.Ordinal).ThenBy(t => t.Id).ToList();
        }

        public static TaskDTO FindById(int taskId) { return TaskDAL.FindById(taskId); }

        public static List<TaskStockInformationDTO> FindTaskStockInformationByTaskId(int taskId) { return TaskDAL.FindTaskStockInformationByTaskId(taskId); }

        public static TaskStockInformationDTO FindTaskStockInformationByStockAndTaskId(int stockId, int taskId) { return TaskDAL.FindTaskStockInformationByStockAndTaskId(stockId, taskId); }

        public static List<TaskStockDTO> FindTaskStockByTaskId(int taskId) { return TaskStockDAL.FindByTaskId(taskId); }

        public static TaskStockDTO FindTaskStockByTaskAndStockId(int taskId, int stockId) { return TaskStockDAL.FindByTaskId(taskId, stockId); }

        public static List<TaskStockDTO> FindTaskStockByJobId(int jobId) { return TaskStockDAL.FindByJobId(jobId); }

        public static List<StockDTO> FindStockByTaskId(int taskId) { return StockDAL.FindByTaskId(taskId); }

        public static Dictionary<int, int> TaskStatusSummary(int userId) { return TaskDAL.TaskJobStatusSummary(userId); }

        /// <summary>
        /// Failures throw ApplicationException rather than returning false, so true is the only
        /// value returned. The task is saved only when an image file turns PhotoTaken from false to
        /// true.
        /// </summary>
        public static bool SaveFile(TaskFileDTO taskFile)
        {
            if (TaskFileDAL.InsertOrUpdate(taskFile) == false)
            {
                throw new ApplicationException("Unable to save file.");
            }

            // Do we need to update our task photo taken flag
            if (taskFile.TaskFileTypeId == ((int)TaskFileType.Image))
            {
                TaskDTO task = TaskBL.FindById(taskFile.TaskId);

                // If it has not been set then do it now
                if (task.PhotoTaken == false)
                {
                    task.PhotoTaken = true;

                    if (TaskDAL.InsertOrUpdate(task) == false)
                    {
                        throw new ApplicationException("Unable to save task.");
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Gives a task a new id. The copy under the new id is saved before the old row is deleted;
        /// then the files follow and, for PatTest tasks, the pat test. Any failing step returns
        /// false with earlier steps kept. A PatTest task with no stored pat test also ends in
        /// false, through the catch.
        /// </summary>
        public static bool UpdateTaskIdByDuplication(int oldTaskId, int newTaskId)
        {
            try
            {
                // Update the task id of the master task
                TaskDTO task = TaskBL.FindById(oldTaskId);
                task.Id = newTaskId;

                // Save the new task id
                if (!TaskBL.InsertOrUpdate(task))
                {
                    return false;
                }

                // Delete the old task
                if (!TaskDAL.DeleteById(oldTaskId))
                {
                    return false;
                }

                // Move the taskfile and photo task ownership to the new task id
                if (!TaskBL.MoveTaskFiles(oldTaskId, newTaskId))
                {
                    throw new ApplicationException("Unable to move taskfiles");
                }

                if (task.TypeId == (int)TaskType.PatTest)
                {
                    // Move the pat test to the new task id
                    PatTestDTO patTest = PatTestDAL.FindByTaskId(oldTaskId);
                    patTest.TaskId = newTaskId;

                    // Save the new pat test
                    if (!PatTestDAL.InsertOrUpdate(patTest))
                    {
                        return false;
                    }

                    // Delete the old pat test
                    if (!PatTestDAL.Delete(oldTaskId))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        public static List<TaskFileDTO> FindTaskFilesbyTaskId(int taskId)
        {
            return TaskFileDAL.FindByTaskId(taskId);
        }

        public static List<TaskFileDTO> FindTaskFilesByQuestionId(int taskId, int questionId, TaskFileType fileType)
        {
            // Filtered in memory after loading every file of the task.
            return TaskFileDAL.FindByTaskId(taskId).Where(tf => tf.QuestionId == questionId && tf.TaskFileTypeId == (int)fileType).ToList();
        }

        /// <summary>
        /// Saves a file taken for a task: copies it into the task's folder under a name no other file there has,
        /// keeps its content with the task file and deletes the original if asked.
        /// </summary>
        public static bool Insert(string filePath, TaskFileDTO taskFile, bool deleteAfterSave)
        {
            // If "photo.jpg" already exists the name becomes "photo-1.jpg", then "photo-2.jpg";
            // the counter always goes on the original base name. The chosen name is written back
            // to taskFile.FileName.
            string targetPath = GetTargetFilePath(taskFile.TaskId, taskFile.FileName);
            string name = Path.GetFileNameWithoutExtension(taskFile.FileName);
            for (int counter = 1; File.Exists(targetPath); counter++)
            {
                taskFile.FileName = string.Format("{0}-{1}{2}", name, counter, Path.GetExtension(targetPath));
                targetPath = GetTargetFilePath(taskFile.TaskId, taskFile.FileName);
            }
            // Creates the task's folder when it is missing and does nothing when it exists.
            Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
            File.Copy(filePath, targetPath, true);

            taskFile.LocalPath = targetPath;
            taskFile.File = File.ReadAllBytes(targetPath);
            SaveFile(taskFile);

            // SaveFile throws on failure, so the original is deleted only after the file has been
            // recorded.
            if (deleteAfterSave)
            {
                File.Delete(filePath);
            }

            return true;
        }

        /// <summary>
        /// The place on the device where a task's file is kept.
        /// </summary>
        public static string GetTargetFilePath(int taskId, string fileName)
        {
            // Example: task 42 and "a.jpg" give TaskFiles/42/a.jpg beside the database file. A
            // device-made task -3 uses a folder named "-3".
            return Path.Combine(TaskFileDirectory, taskId.ToString(), fileName);
        }

        /// <summary>
        /// The number of task files that await upload.
        /// </summary>
        public static int GetFileDirectoryCount()
        {
            return TaskFileDAL.CountNotUploaded();
        }

        private static string TaskFileDirectory
        {
            get { return Path.Combine(Path.GetDirectoryName(IO.DatabaseFilePath), "TaskFiles"); }
        }

        private static bool MoveTaskFiles(int oldTaskId, int newTaskId)
        {
            return TaskFileDAL.MoveTaskFiles(oldTaskId, newTaskId);
        }

        public static bool MovePatTests(int oldTaskId, int newTaskId)
        { 
            return PatTestDAL.UpdateTaskIds(oldTaskId, newTaskId);
        }

        /// <summary>
        /// Refuses, logs and returns null for a task already started, finished or actioned.
        /// Questionnaire answers are created before Started is set and the task is saved.
        /// </summary>
        private static TaskDTO StartTask(int taskId)
        {
            // Find the task here
            TaskDTO task = FindById(taskId);

            // We need to try/recover the case where a task has been started/finished/actioned (eg: via sync)
            if (task.Started.HasValue || task.Finished.HasValue || task.Actioned.HasValue)
            {
                Logging.SaveException(new ApplicationException("Task was in unexpected state when started."));

                return null;
            }

            // Prepopulate questionnaire
            if (task.TypeId == (int)TaskType.Questionnaire)
            {
                if (!QuestionnaireBL.CreateAnswers(taskId))
                {
                    Logging.SaveException(new ApplicationException("Unable to prepopulate the answers for the given task."));

                    return null;
                }
            }

            task.Started = DateTime.Now;

            // Save our task as started.
            if (TaskDAL.InsertOrUpdate(task))
            {
                return task;
            }
            else
            {
                return null;
            }
        }

        public static FinishTaskResult FinishTask(TaskDTO task, out string errorMessage)
        {
            return FinishTask(task, null, out errorMessage);
        }

        /// <summary>
        /// Nothing here sets Finished or Actioned; the task is saved as passed in. It returns
        /// without saving when the task is not started or fails validation.
        /// </summary>
        public static FinishTaskResult FinishTask(TaskDTO task, Dictionary<ActionConfirmation, bool> confirmation, out string errorMessage)
        {
            // Check that we have been started
            if (!task.Started.HasValue)
            {
                errorMessage = "Task has not been started.";
                Logging.SaveException(new ApplicationException(errorMessage));

                return new FinishTaskResult()
                {
                    Status = FinishTaskStatus.ValidationFail
                };
            }

            // Validate the task
            TaskValidationStatus status = TaskValidationBL.ValidateTask(task, out errorMessage);
            if (status != TaskValidationStatus.Success)
            {
                return new FinishTaskResult()
                {
                    Status = FinishTaskStatus.ValidationFail,
                    ValidationStatus = status
                };
            }

            // The job is aborted before the task itself is saved.
            if (task.TypeId == (int)TaskType.JobAbort)
            {
                if (JobBL.Abort(task.JobId) == false)
                {
                    return new FinishTaskResult()
                    {
                        Status = FinishTaskStatus.AbortingJobAbort
                    };
                }
            }

            // Installation and Repair tasks on a job with no PatTest task need both confirmations.
            // Without them the caller gets PerformPatNowConfirmationRequired and is expected to
            // call again with the dictionary. RequiresPAT false adds nothing. RequiresPAT true
            // with PerformPATNow adds a PatTest task; without it, a PatSurvey task is added,
            // already finished and marked Required.
            if ((new int[] { (int)TaskType.Installation, (int)TaskType.Repair }).Contains(task.TypeId))
            {
                // Only PatTest tasks count here, so a PatSurvey added earlier does not stop the
                // question from being asked again.
                if (JobBL.TaskTypeCount(task.JobId, (int)TaskType.PatTest) == 0)
                {
                    // If we do not have the confirmations required then we need to leave this method, but first let's
                    // double check the user really wants to do this.
                    if (confirmation == null || !confirmation.Any() || !confirmation.ContainsKey(ActionConfirmation.RequiresPAT) || !confirmation.ContainsKey(ActionConfirmation.PerformPATNow))
                    {
                        errorMessage = "Confirmation needed";
                        return new FinishTaskResult()
                        {
                            Status = FinishTaskStatus.PerformPatNowConfirmationRequired
                        };
                    }

                    // Check our confirmations
                    if (confirmation[ActionConfirmation.RequiresPAT] == true)
                    {
                        if (confirmation[ActionConfirmation.PerformPATNow] == true)
                        {
                            // Create the new pat test task
                            if (TaskBL.CreateTask(TaskBL.TaskType.PatTest, task.JobId, true) == null)
                            {
                                errorMessage = "Error creating new task";
                                return new FinishTaskResult()
                                {
                                    Status = FinishTaskStatus.ErrorCreatingTask
                                };
                            }
                        }
                        else
                        {
                            // Create the new pat survey task
                            TaskDTO patSurveyTask = TaskBL.CreateTask(TaskBL.TaskType.PatSurvey, task.JobId, true);
                            if (patSurveyTask == null)
                            {
                                errorMessage = "Error creating new task";
                                return new FinishTaskResult()
                                {
                                    Status = FinishTaskStatus.ErrorCreatingTask
                                };
                            }

                            // Set the pat survey task to completed
                            patSurveyTask.Actioned = true;
                            patSurveyTask.Started = DateTime.Now;
                            patSurveyTask.Finished = DateTime.Now;

                            PatSurveyData patSurveyData = new PatSurveyData();
                            patSurveyData.Required = true;

                            patSurveyTask.XmlFromPda = Serialisation.Serialise<PatSurveyData>(patSurveyData);

                            if (!TaskDAL.InsertOrUpdate(patSurveyTask))
                            {
                                return new FinishTaskResult()
                                {
                                    Status = FinishTaskStatus.DataCommitError
                                };
                            }
                        }
                    }
                }
            }

            // And save our task as finished.
            if (!TaskDAL.InsertOrUpdate(task))
            {
                return new FinishTaskResult()
                {
                    Status = FinishTaskStatus.DataCommitError
                };
            }

            return new FinishTaskResult()
            {
                Status = FinishTaskStatus.TaskCompleted
            };
        }

        public static int TaskFileCount(int taskId, int taskFileTypeId)
        {
            return TaskFileDAL.Count(taskId, taskFileTypeId);
        }

        public static List<int> FindTaskFileIdsByTaskId(int taskId, int taskFileTypeId)
        {
            return TaskFileDAL.FindIdsByTaskId(taskId, taskFileTypeId);
        }

        public static List<int> FindTaskFileIdsByJobId(int jobId)
        {
            return TaskFileDAL.FindIdsByJobId(jobId);
        }

        public static List<int> FindTaskFileIdsByJobId(int jobId, TaskBL.TaskFileType fileType)
        {
            return TaskFileDAL.FindIdsByJobId(jobId, (int)fileType);
        }

        public static TaskFileDTO FindTaskFileById(int taskFileId)
        {
            return TaskFileDAL.FindById(taskFileId);
        }

        public static bool UpdateTaskFileComments(int taskFileId, string comments)
        {
            return TaskFileDAL.SaveTaskFileComments(taskFileId, comments);
        }

        /// <summary>
        /// With singularTask, an existing task of that type is returned as it is, and more than one
        /// throws. Otherwise the new task goes just after the last completed or aborted task and
        /// later tasks move up. Example: ordinals 0 (done), 1 and 2 give the new task ordinal 1 and
        /// move the others to 2 and 3. With nothing done, the new task takes 0 and its instructions
        /// name task 0.
        /// </summary>
        public static TaskDTO CreateTask(TaskType taskType, int jobId, bool singularTask)
        {
            // Find all tasks for the job here
            List<TaskDTO> tasks = TaskBL.FindByJobId(jobId);

            if (singularTask)
            {
                List<TaskDTO> currentTask = tasks.Where(t => t.TypeId == (int)taskType).ToList();
                if (currentTask.Count() > 1)
                {
                    throw new ApplicationException(string.Format("More than one task found for singular task: {0}.", jobId));
                }
                else if (currentTask.Count() == 1)
                {
                    return currentTask.Single();
                }
            }

            // All completed tasks that are confirmed or aborted
            List<TaskDTO> completed = tasks.Where(t => t.Completed || t.Aborted).ToList();

            // What is the last completed ordinal value?
            int lastCompletedOrdinal = (completed.Any() ? completed.Max(t => t.Ordinal) : -1);

            // Get the taskId of the task we are going to clone
            int currentTaskId = (completed.Any() ? completed.First(t => t.Ordinal == lastCompletedOrdinal).Id : 0);

            // Increment our new task Ordinal by 1
            int newTaskOrdinal = lastCompletedOrdinal + 1;

            // Increment the rest of the tasks (that have not completed) by one
            tasks.Where(t => t.Ordinal >= newTaskOrdinal).ToList().ForEach(t =>
            {
                t.Ordinal = t.Ordinal + 1;
            });

            // Create our new task here
            TaskDTO clone = new TaskDTO()
            {
                Id = GetNextNewId(),
                Instructions = string.Format("Auto-generated from task {0}.", currentTaskId),
                JobId = jobId,
                PhotoTaken = false,
                Ordinal = newTaskOrdinal,
                TypeId = (int)taskType,
                EngineerComments = string.Empty,
                XmlFromPda = string.Empty
            };

            tasks.Add(clone);

            // All of the job's tasks are saved together, so the shifted ordinals are kept along
            // with the new task.
            if (!TaskDAL.InsertOrUpdate(tasks))
            {
                return null;
            }

            return clone;
        }

        /// <summary>
        /// New ids are always negative, counting down below the lowest stored id. Example: a lowest
        /// id of 57 gives -1; a lowest id of -3 gives -4.
        /// </summary>
        private static int GetNextNewId()
        {
            // Find the current minimum task id
            int minId = TaskDAL.MinTaskId();

            // Now generate our new ids
            if (minId <= 0)
            {
                return (minId - 1);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// An unactioned JobAbort task comes before any other; otherwise the first unactioned task
        /// in ordinal order is taken. It is started only while the job is in progress, and returned
        /// as it is if already started. With nothing left unactioned, the job is completed unless
        /// it already has a completed status.
        /// </summary>
        public static TaskDTO StartNextUnactionedTask(int jobId)
        {
            // Find all the tasks here
            List<TaskDTO> tasks = FindByJobId(jobId);

            // Find our job, because we need to see if it has become aborted/completed
            JobDTO job = JobBL.FindById(jobId);

            // Find the next task with a type of abort
            TaskDTO task = tasks.FirstOrDefault(t => t.Actioned == null && t.TypeId == (int)TaskType.JobAbort);
            if (task == null)
            {
                // Find the next unactioned task - FirstOrDefault so we don't cause an exception when everything has been actioned.
                task = tasks.FirstOrDefault(t => (t.Actioned == null));
            }

            // If we have our task to start then start it
            if (task != null)
            {
                // If the job is commenced then make sure the tasks are commenced too - in case the job has been restored
                if (job.StatusId == (int)JobBL.JobStatus.InProgress)
                {
                    if (task.Started == null)
                    {
                        // Start the task
                        task = StartTask(task.Id);
                    }

                    // Check if we have been started
                    if (task == null)
                    {
                        Logging.SaveException(new Exception("Unable to start "));
                        return null;
                    }

                    return task;
                }

            }
            else
            {
                // If the job is not already considered complete (ie: by use of an action code)
                // then complete the job.
                if (!JobBL.CompletedStatuses.Contains((JobBL.JobStatus)job.StatusId))
                {
                    JobBL.Complete(job.Id);
                }
            }

            return null;
        }

        public static bool IsExpiryDateRequired(string reason)
        {                                   
            // This is an exact, case-sensitive match with the entry in GetPatRequirementReasons,
            // so change both together.
            return reason == "Already tested";
        }

        public static List<string> GetPatRequirementReasons()
        {
            // Entries appear in display order, and the first one is a prompt rather than a reason.
            List<string> reasons = new List<string>();
            reasons.Add("Please Select...");
            reasons.Add("Continue...");
            reasons.Add("Hardwired");
            reasons.Add("Already tested");
            reasons.Add("Test postponed");
            reasons.Add("Tester unavailable");
            reasons.Add("No paperwork");
            reasons.Add("Other (comment)");

            return reasons;
        }

        public static List<string> GetPatResultReasons()
        {
            List<string> results = new List<string>();
            results.Add("-");
            results.Add("Pass");
            results.Add("Fail");

            return results;
        }

        public static PatTestResults FindPatTestByTaskId(int taskId)
        { 
            PatTestDTO patTestDto = PatTestDAL.FindByTaskId(taskId);
            // Never wraps null: a task with no stored pat test gets a blank one that carries only
            // its id.
            if (patTestDto == null)
            {
                patTestDto = new PatTestDTO()
                {
                    TaskId = taskId
                };
            }
            
            return new PatTestResults(patTestDto);
        }

        /// <summary>
        /// This method returns how much data is in the pending sync queue, as the total number of megabytes
        /// for the taskfiles that are stored in the pending queue.
        /// </summary>
        public static double GetPendingDataCount()
        {
            double taskFileLength = TaskFileDAL.GetTotalByteCount();
            // 1048576 is 1024 × 1024, and the division is done in double. Example: 3,145,728 bytes
            // gives 3.0.
            return (taskFileLength / 1048576); // Convert to MB
        }
    }
}

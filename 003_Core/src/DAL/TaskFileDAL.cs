/*
 * Manages TaskFile rows in SQLite: saving, re-pointing files to another task, editing engineer
 * comments, deleting, and answering lookups and counts. Every static method opens its own
 * connection to IO.DatabaseFilePath, catches only SQLiteException and logs it. The error value
 * depends on the return type: false for actions, null for lists and objects, and -1 for counts and
 * ids. Multi-row writes and deletes run inside one transaction per call. Single-value overloads
 * forward to their list versions.
 */
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.DAL.Common;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    public class TaskFileDAL : BaseDAL
    {
        #region Insert/Update

        public static Boolean InsertOrUpdate(TaskFileDTO taskFile)
        {
            var taskFiles = new List<TaskFileDTO> { taskFile };
            return InsertOrUpdate(taskFiles);
        }

        public static Boolean InsertOrUpdate(List<TaskFileDTO> taskFiles)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    conn.BeginTransaction();
                    // Update returns the number of rows changed; 0 means no row has this DTO's
                    // key, so the DTO is inserted instead. Existing rows are therefore updated in
                    // place rather than deleted and re-added.
                    taskFiles.ForEach(tf => { if (conn.Update(tf) == 0) conn.Insert(tf); });
                    conn.Commit();
                }
                return true;
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                return false;
            }
        }

        /// <summary>
        /// Moves every file of oldTaskId to newTaskId with bound parameters. TaskDAL.UpdateTaskId
        /// changes only the Task row, so calling both with the same pair keeps the files attached
        /// to the renumbered task.
        /// </summary>
        public static Boolean MoveTaskFiles(Int32 oldTaskId, Int32 newTaskId)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    conn.Execute(@"UPDATE  TaskFile
                                       SET     TaskId = ?
                                       WHERE   TaskId = ?", newTaskId, oldTaskId);
                }
                return true;
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                return false;
            }
        }

        /// <summary>
        /// Returns true even when no TaskFile has taskFileId, because a zero-row UPDATE raises no
        /// error.
        /// </summary>
        public static Boolean SaveTaskFileComments(Int32 taskFileId, String comments)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    conn.Execute(@"UPDATE  TaskFile
                                       SET     EngineerComments = ?
                                       WHERE   Id = ?", comments, taskFileId);
                }
                return true;
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                return false;
            }
        }

        #endregion

        #region Delete

        public static Boolean DeleteById(Int32 id)
        {
            var ids = new List<Int32> { id };
            return DeleteById(ids);
        }

        public static Boolean DeleteById(List<Int32> ids)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    conn.BeginTransaction();
                    // Runs one DELETE per id inside the shared transaction. The named parameter
                    // @id still receives the single positional argument, because SQLite numbers
                    // parameters in the order they appear.
                    ids.ForEach(i =>
                        conn.Execute(
                                       @"DELETE
                                       FROM  TaskFile
                                       WHERE Id = @id", i)
                    );

                    conn.Commit();
                }
                return true;
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                return false;
            }
        }

        public static Boolean DeleteByTask(Int32 taskId)
        {
            var taskIds = new List<Int32> { taskId };
            return DeleteByTask(taskIds);
        }

        public static Boolean DeleteByTask(List<Int32> taskIds)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    conn.BeginTransaction();
                    // Runs one DELETE per task id, so files of all the listed tasks are removed
                    // together or, after a SQLiteException, none are committed.
                    taskIds.ForEach(i =>
                        conn.Execute(
                                       @"DELETE
                                       FROM  TaskFile
                                       WHERE TaskId = ?", i)
                    );

                    conn.Commit();
                }
                return true;
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                return false;
            }
        }

        public static Boolean DeleteAll()
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // DeleteAll<TaskFileDTO> clears every TaskFile row regardless of task or type.
                    conn.DeleteAll<TaskFileDTO>();
                }
                return true;
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                return false;
            }
        }

        #endregion

        #region Selection

        /// <summary>
        /// Returns the ids of one task's files of a single type. The list is empty when none match
        /// and null only on a database error.
        /// </summary>
        public static List<Int32> FindIdsByTaskId(Int32 taskId, Int32 taskFileTypeId)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    var data = conn.Query<SingleValue>(
                                       @"SELECT     tf.Id AS Value
                                       FROM       TaskFile tf
                                       WHERE      tf.TaskId = ?
                                       AND        tf.TaskFileTypeId = ?", taskId, taskFileTypeId);
                    var ids = data.Select(sv => sv.Value).ToList();
                    return ids;
                }
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                return null;
            }
        }

        public static List<Int32> FindIdsByJobId(Int32 jobId)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // Joins through Task, so a file whose TaskId has no Task row is not returned
                    // for any job.
                    var data = conn.Query<SingleValue>(
                                       @"SELECT     tf.Id AS Value
                                       FROM       TaskFile tf
                                       INNER JOIN Task t ON tf.TaskId = t.Id
                                       WHERE      t.JobId = ?", jobId);
                    var ids = data.Select(sv => sv.Value).ToList();
                    return ids;
                }
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                return null;
            }
        }

        public static List<Int32> FindIdsByJobId(Int32 jobId, Int32 taskFileTypeId)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    var data = conn.Query<SingleValue>(
                                       @"SELECT     tf.Id AS Value
                                       FROM       TaskFile tf
                                       INNER JOIN Task t ON tf.TaskId = t.Id
                                       WHERE      t.JobId = ?
                                       AND        tf.TaskFileTypeId = ?", jobId, taskFileTypeId);
                    var ids = data.Select(sv => sv.Value).ToList();
                    return ids;
                }
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                return null;
            }
        }

        public static TaskFileDTO FindById(Int32 id)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // SingleOrDefault returns null when no file has this id.
                    return conn.Table<TaskFileDTO>().SingleOrDefault(tf => tf.Id == id);
                }
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                return null;
            }
        }

        public static Int32 FindTaskIdById(Int32 taskFileId)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // Returns -1 both for an unknown file id and for a database error, so -1 means
                    // "no task found".
                    return conn.Table<TaskFileDTO>().SingleOrDefault(tf => tf.Id == taskFileId)?.TaskId ?? -1;
                }
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                return -1;
            }
        }

        public static List<TaskFileDTO> FindByTaskId(Int32 taskId)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // The list is empty when the task has no files; null is reserved for a
                    // database error.
                    return conn.Table<TaskFileDTO>().Where(tf => tf.TaskId == taskId).ToList();
                }
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                return null;
            }
        }

        public static List<String> FindLocalPathsByTaskId(Int32 taskId)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // Distinct collapses files that share a path. Rows with paths a, a and b give
                    // [a, b].
                    return
                        conn.Table<TaskFileDTO>().Where(tf => tf.TaskId == taskId).Select(tf => tf.LocalPath).Distinct()
                            .ToList();
                }
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                return null;
            }
        }

        public static Int32 Count(Int32 taskId, Int32 taskFileTypeId)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // A result of 0 means no matching files; -1 is kept for a database error.
                    return conn.Table<TaskFileDTO>().Count(tf => tf.TaskId == taskId && tf.TaskFileTypeId == taskFileTypeId);
                }
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                return -1;
            }
        }

        public static Int32 CountNotUploaded()
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // Counts rows whose Uploaded flag is false, across all tasks.
                    return conn.Table<TaskFileDTO>().Count(tf => !tf.Uploaded);
                }
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                return -1;
            }
        }

        public static Int32 GetTotalByteCount()
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // SUM is an aggregate with no GROUP BY, so it yields exactly one row and
                    // Single does not throw for lack of rows.
                    return
                        conn.Query<SingleGenericValue<Int32>>(
                                                          @"SELECT SUM(ByteCount) AS Value
                                       FROM   TaskFile").Single().Value;
                }
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                // -1 on error lets callers tell a failure apart from a real total.
                return -1;
            }
        }

        #endregion
    }
}

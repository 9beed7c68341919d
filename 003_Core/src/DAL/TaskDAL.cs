/*
 * Reads and writes rows of the SQLite Task table, plus TaskStock rows joined to Stock, through
 * static methods that each open a fresh connection to IO.DatabaseFilePath and close it before
 * returning. Single-value overloads wrap their argument in a one-item list and forward to the list
 * overload, so both shapes share one query. Each method catches only SQLiteException, logs it
 * through Logging.SaveException and turns it into a sentinel result: false, null or 0. Any other
 * exception propagates to the caller. Task ids are the main key: deletes, lookups and the id
 * rewrite filter on Task.Id or Task.JobId.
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
    public partial class TaskDAL : BaseDAL
    {
        #region Delete

        public static Boolean DeleteById(Int32 id)
        {
            var ids = new List<Int32> { id };
            return DeleteById(ids);
        }

        /// <summary>
        /// The text from IdListToParameterList is formatted straight into the IN list, so the ids
        /// become part of the SQL text rather than bound parameters.
        /// </summary>
        public static Boolean DeleteById(List<Int32> ids)
        {
            try
            {
                var parameterList = IdListToParameterList(ids);
                var sql = string.Format(@"DELETE
                                            FROM  Task
                                            WHERE Id IN ({0})", parameterList);
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    conn.Execute(sql);
                }
                // True only means no SQLiteException was raised; it is still true when no row
                // matched the ids.
                return true;
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                return false;
            }
        }

        public static Boolean DeleteByJob(Int32 jobId)
        {
            var ids = new List<Int32> { jobId };
            return DeleteByJob(ids);
        }

        /// <summary>
        /// Same pattern as DeleteById, but it matches the JobId column, so every task of each
        /// listed job is removed in one statement.
        /// </summary>
        public static Boolean DeleteByJob(IEnumerable<Int32> jobIds)
        {
            try
            {
                var parameterList = IdListToParameterList(jobIds);
                var sql = string.Format(@"DELETE
                                            FROM  Task
                                            WHERE JobId IN ({0})", parameterList);
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    conn.Execute(sql);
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
                    // DeleteAll<TaskDTO> empties the whole table mapped to TaskDTO with no filter.
                    conn.DeleteAll<TaskDTO>();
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

        #region Insert/Update

        /// <summary>
        /// Only the Task row's Id changes here; TaskFile rows keep pointing at oldTaskId until
        /// TaskFileDAL.MoveTaskFiles is called with the same pair. Both ints are formatted into the
        /// SQL, so old -3 and new 1204 give "SET Id = 1204 WHERE Id = -3".
        /// </summary>
        public static Boolean UpdateTaskId(Int32 oldTaskId, Int32 newTaskId)
        {
            try
            {
                var sql = string.Format(@"UPDATE  Task
                                       SET     Id = {0}
                                       WHERE   Id = {1}", newTaskId, oldTaskId);
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    conn.Execute(sql);
                }
                return true;
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                return false;
            }
        }

        public static Boolean InsertOrUpdate(TaskDTO task)
        {
            var tasks = new List<TaskDTO> { task };
            return InsertOrUpdate(tasks);
        }

        /// <summary>
        /// All rows are written inside one transaction. If a SQLiteException stops the loop
        /// partway, Commit is never reached, so the batch is not committed and false is returned.
        /// </summary>
        public static Boolean InsertOrUpdate(List<TaskDTO> tasks)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    conn.BeginTransaction();
                    // InsertOrReplace writes the whole DTO; a row that already has the same key is
                    // replaced rather than merged.
                    tasks.ForEach(t => conn.InsertOrReplace(t));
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

        #endregion

        #region Selection

        /// <summary>
        /// Builds a map from task id to the status of that task's job, limited to jobs assigned to
        /// userId. Example: job 10 with status 3, assigned to user 7 and holding tasks 100 and 101,
        /// gives {100: 3, 101: 3} for user 7.
        /// </summary>
        public static Dictionary<Int32, Int32> TaskJobStatusSummary(Int32 userId)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // The Key and Value aliases must match the PairValue property names, because
                    // sqlite-net maps result columns to properties by name.
                    var pairs = conn.Query<PairValue<Int32, Int32>>(
                        @" SELECT  DISTINCT
                                                t.Id AS Key,                                                               
                                                j.StatusId AS Value
                                        FROM Job j
                                        INNER JOIN Task t ON j.Id = t.JobId
                                        WHERE j.AssignedToUserId = ?", userId).ToList();
                    // ToDictionary throws ArgumentException if one task id comes back with two
                    // different statuses. That exception is not a SQLiteException, so it escapes
                    // this method.
                    return pairs.ToDictionary(kv => kv.Key, kv => kv.Value);
                }
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                // Null signals a database error; a user with no tasks gets an empty dictionary
                // instead.
                return null;
            }
        }

        public static Int32 MinTaskId()
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // The nullable cast makes Min return null on an empty table instead of
                    // throwing, and that null becomes 0. Rows with ids 5, -2 and -7 give -7; no
                    // rows give 0.
                    var min = conn.Table<TaskDTO>().Min(t => (Int32?)t.Id) ?? 0;
                    return min;
                }
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                // A database error also yields 0, so callers cannot tell it apart from an empty
                // table.
                return 0;
            }
        }

        public static Int32 TaskTypeCount(Int32 jobId, Int32 taskTypeId)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // COUNT(*) always produces exactly one row, so SingleOrDefault returns the
                    // real count, including 0 when nothing matches.
                    var counts = conn.Query<SingleGenericValue<int>>(
                                      @"SELECT COUNT(*) AS Value
                                       FROM   Task
                                       WHERE  JobId = ?
                                       AND    TypeId = ?", jobId, taskTypeId);
                    return counts.Select(v => v.Value).SingleOrDefault();
                }
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                return 0;
            }
        }

        public static List<TaskDTO> FindByJobId(Int32 jobId)
        {
            var jobIds = new List<Int32> { jobId };
            return FindByJobId(jobIds);
        }

        public static TaskDTO FindById(Int32 taskId)
        {
            // A null from the list overload (database error) passes through as null. No match also
            // gives null. Two rows with the same Id would make SingleOrDefault throw.
            return FindById(new Int32[] { taskId })?.SingleOrDefault();
        }

        public static List<TaskDTO> FindByJobId(List<Int32> jobIds)
        {
            try
            {
                var sql = string.Format(@"SELECT  *
                                            FROM  Task
                                            WHERE JobId IN ({0})", IdListToParameterList(jobIds));
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // Query returns an already filled list, so the rows are read before the using
                    // block disposes the connection.
                    return conn.Query<TaskDTO>(sql);
                }
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                return null;
            }
        }

        public static IEnumerable<TaskDTO> FindById(IEnumerable<Int32> taskIds)
        {
            try
            {
                var sql = string.Format(@"SELECT  *
                                            FROM  Task
                                            WHERE Id IN ({0})", IdListToParameterList(taskIds));
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // The returned sequence is the list filled by Query, so enumerating it later
                    // does not touch the closed connection.
                    return conn.Query<TaskDTO>(sql);
                }
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                return null;
            }
        }

        public static List<TaskStockInformationDTO> FindTaskStockInformationByTaskId(Int32 taskId)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // The inner join drops TaskStock rows whose StockId has no Stock row. The
                    // StockCode and StockDescription aliases rename Stock columns to match the DTO
                    // properties.
                    var queryResults = conn.Query<TaskStockInformationDTO>(
                                        @"SELECT  ts.TaskId,
                                               ts.StockId,
                                               s.Code AS StockCode,
                                               s.Description AS StockDescription,
                                               s.StockCategoryId,
                                               s.IsKit,
                                               s.ClientId,
                                               ts.QuantityRequested,
                                               ts.QuantityInstalled,
                                               ts.CreatedLocally
                                        FROM TaskStock ts
                                        INNER JOIN Stock s ON ts.StockId = s.Id
                                        WHERE ts.TaskId = ?", taskId);
                    return queryResults.ToList();
                }
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                return null;
            }
        }

        public static TaskStockInformationDTO FindTaskStockInformationByStockAndTaskId(Int32 stockId, Int32 taskId)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    var queryResults = conn.Query<TaskStockInformationDTO>(
                                        @"SELECT  ts.TaskId,
                                               ts.StockId,
                                               s.Code AS StockCode,
                                               s.Description AS StockDescription,
                                               s.StockCategoryId,
                                               s.IsKit,
                                               s.ClientId,
                                               ts.QuantityRequested,
                                               ts.QuantityInstalled,
                                               ts.CreatedLocally
                                        FROM TaskStock ts
                                        INNER JOIN Stock s ON ts.StockId = s.Id
                                        WHERE ts.StockId = ?
                                        AND   ts.TaskId = ?", stockId, taskId);
                    // Returns null when the task has no line for this stock. SingleOrDefault
                    // throws InvalidOperationException, which is not caught here, if the pair
                    // appears more than once.
                    return queryResults.SingleOrDefault();
                }
            }
            catch (SQLiteException x)
            {
                Logging.SaveException(x);
                return null;
            }
        }

        #endregion
    }
}

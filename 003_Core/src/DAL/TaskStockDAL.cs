/*
 * Keeps the TaskStock table in the local SQLite database, which links tasks to stock items with
 * quantities requested and installed and a CreatedLocally flag. Rows can be written in bulk,
 * deleted by task, by (task, stock) pair or all at once, and read by task, by pair or by job.
 * Reading by job joins to the Task table. GetStockIdsWhichRequireInfo finds stock ids that
 * TaskStock refers to but the Stock table has no row for. Each call opens its own connection, and
 * SQLite errors are logged and reported as false or null.
 */
using System.Collections.Generic;
using System.Linq;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Core.DAL.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    public class TaskStockDAL : BaseDAL
    {
        public static bool InsertOrUpdate(TaskStockDTO taskStock)
        {
            var taskStocks = new List<TaskStockDTO> { taskStock };
            return InsertOrUpdate(taskStocks);
        }

        /// <summary>
        /// Writes every row inside one transaction that is committed after the loop.
        /// InsertOrReplace replaces a row with the same primary key instead of adding a duplicate.
        /// Only SQLiteException is caught.
        /// </summary>
        public static bool InsertOrUpdate(List<TaskStockDTO> taskStocks)
        {
            try
            {
                using (var conn = new SQLite.SQLiteConnection(RalviNia.Pda.Sidekick.Common.IO.DatabaseFilePath))
                {
                    // Begin transaction
                    conn.BeginTransaction();

                    // Loop through the task stocks and insert or update them
                    taskStocks.ForEach(t =>
                    {
                        conn.InsertOrReplace(t);
                    });

                    // Commit
                    conn.Commit();
                }

                return true;
            }
            catch (SQLite.SQLiteException e)
            {
                Logging.SaveException(e);

                return false;
            }
        }

        public static bool DeleteByTask(int taskId)
        {
            var taskIds = new List<int> { taskId };
            return DeleteByTask(taskIds);
        }

        public static bool DeleteByTask(List<int> taskIds)
        {
            try
            {
                // The id list is formatted into the SQL text by IdListToParameterList, so every
                // task's stock rows are removed by one statement.
                var deleteSql = string.Format(@"DELETE
                                            FROM  TaskStock
                                            WHERE TaskId IN ({0})", IdListToParameterList(taskIds));

                using (var conn = new SQLite.SQLiteConnection(RalviNia.Pda.Sidekick.Common.IO.DatabaseFilePath))
                {
                    conn.Execute(deleteSql);
                }

                return true;
            }
            catch (SQLite.SQLiteException e)
            {
                Logging.SaveException(e);

                return false;
            }
        }

        /// <summary>
        /// All stops at the first delete that returns false, and each delete uses its own
        /// connection with no shared transaction. For example, with three items where the second
        /// fails, the first row is already deleted, the third is never tried, and the result is
        /// false. An empty sequence returns true without opening a connection.
        /// </summary>
        public static bool Delete(IEnumerable<TaskStockDTO> taskStock)
        {
            return taskStock.All(ts => DeleteByTaskStock(ts.TaskId, ts.StockId));
        }
        
        public static bool DeleteByTaskStock(int taskId, int stockId)
        {
            try
            {
                using (var conn = new SQLite.SQLiteConnection(RalviNia.Pda.Sidekick.Common.IO.DatabaseFilePath))
                {
                    // The two ? placeholders are bound in order from the object array, taskId
                    // first and then stockId.
                    conn.Execute(@"DELETE
                                       FROM  TaskStock
                                       WHERE TaskId = ?
                                       AND StockId = ?", 
                    new object[] { taskId, stockId });
                }

                return true;
            }
            catch (SQLite.SQLiteException e)
            {
                Logging.SaveException(e);

                return false;
            }
        }

        /// <summary>
        /// Clears every TaskStock row and keeps the table.
        /// </summary>
        public static bool DeleteAll()
        {
            try
            {
                using (var conn = new SQLite.SQLiteConnection(RalviNia.Pda.Sidekick.Common.IO.DatabaseFilePath))
                {
                    conn.DeleteAll<TaskStockDTO>();
                }

                return true;
            }
            catch (SQLite.SQLiteException e)
            {
                Logging.SaveException(e);

                return false;
            }
        }

        /// <summary>
        /// Goes through the IEnumerable overload, so the result is a list of every stock row for
        /// that task.
        /// </summary>
        public static List<TaskStockDTO> FindByTaskId(int taskId)
        {
            return FindByTaskId(new List<int> { taskId });
        }

        public static List<TaskStockDTO> FindByTaskId(IEnumerable<int> taskIds)
        {
            try
            {
                // The listed columns are mapped by name onto TaskStockDTO properties, and the id
                // list is formatted into the IN clause.
                var selectSql = string.Format(@"SELECT   TaskId,
                                                        StockId, 
                                                        QuantityRequested, 
                                                        QuantityInstalled, 
                                                        CreatedLocally
                                                FROM  TaskStock
                                                WHERE TaskId IN ({0})", IdListToParameterList(taskIds));

                using (var conn = new SQLite.SQLiteConnection(RalviNia.Pda.Sidekick.Common.IO.DatabaseFilePath))
                {
                    return conn.Query<TaskStockDTO>(selectSql);
                }
            }
            catch (SQLite.SQLiteException e)
            {
                Logging.SaveException(e);

                return null;
            }
        }

        public static TaskStockDTO FindByTaskId(int taskId, int stockId)
        {
            try
            {
                using (var conn = new SQLite.SQLiteConnection(RalviNia.Pda.Sidekick.Common.IO.DatabaseFilePath))
                {
                    // SingleOrDefault returns null when the pair is absent. If more than one row
                    // matches, it throws InvalidOperationException, which the SQLiteException
                    // handler does not catch.
                    return conn.Table<TaskStockDTO>().SingleOrDefault(ts => ts.TaskId == taskId && ts.StockId == stockId);
                }
            }
            catch (SQLite.SQLiteException e)
            {
                Logging.SaveException(e);

                return null;
            }
        }

        public static List<TaskStockDTO> FindByJobId(int jobId)
        {
            var jobIds = new List<int> { jobId };
            return FindByJobId(jobIds);
        }

        public static List<TaskStockDTO> FindByJobId(List<int> jobIds)
        {
            try
            {
                // Finds stock rows through their task: the inner join keeps only TaskStock rows
                // whose TaskId matches a Task.Id, so stock rows for tasks missing from Task are
                // left out even if their job id is listed.
                var selectSql = string.Format(@"SELECT  ts.TaskId,
                                                    ts.StockId, 
                                                    ts.QuantityRequested, 
                                                    ts.QuantityInstalled, 
                                                    ts.CreatedLocally
                                            FROM  TaskStock ts
                                            INNER JOIN Task t ON ts.TaskId = t.Id
                                            WHERE t.JobId IN ({0})", IdListToParameterList(jobIds));

                using (var conn = new SQLite.SQLiteConnection(RalviNia.Pda.Sidekick.Common.IO.DatabaseFilePath))
                {
                    return conn.Query<TaskStockDTO>(selectSql).ToList();
                }
            }
            catch (SQLite.SQLiteException e)
            {
                Logging.SaveException(e);

                return null;
            }
        }

        public static List<int> GetStockIdsWhichRequireInfo()
        {
            try
            {
                using (var conn = new SQLite.SQLiteConnection(RalviNia.Pda.Sidekick.Common.IO.DatabaseFilePath))
                {
                    // Finds stock ids that are used by tasks but have no row in Stock. For
                    // example, TaskStock ids 7, 7 and 9 with Stock holding only 9 give [7].
                    // DISTINCT removes repeats, and the Value alias lets SingleGenericValue<int>
                    // take each id.
                    var values =
                        conn.Query<SingleGenericValue<int>>(@" SELECT  DISTINCT StockId AS Value
                                        FROM    TaskStock ts
                                        WHERE   NOT EXISTS (SELECT  'x'
                                                            FROM    Stock s
                                                            WHERE   s.Id = ts.StockId)");

                    return values.Select(v => v.Value).ToList();
                }
            }
            catch (SQLite.SQLiteException e)
            {
                Logging.SaveException(e);

                // Null means the query failed, and an empty list means every referenced stock item
                // already has a Stock row.
                return null;
            }
        
        }
    }

}

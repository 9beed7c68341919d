using System;
using System.Collections.Generic;
using System.Linq;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using SQLite;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    public partial class StockDAL : BaseDAL
    {
        public static bool InsertOrUpdate(StockDTO stock)
        {
            return InsertOrUpdate(new List<StockDTO> { stock });
        }

        public static bool InsertOrUpdate(List<StockDTO> stocks)
        {
            try
            {
                using (SQLiteConnection connection = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    // One transaction for the whole batch. An insert that throws skips Commit, so
                    // none of the list is committed.
                    connection.BeginTransaction();
                    // A row whose primary key already exists is replaced entirely by the DTO's
                    // values.
                    stocks.ForEach(s => connection.InsertOrReplace(s));
                    connection.Commit();
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Deletes all of the stock for the clients with the given id's.
        /// </summary>
        /// <param name="clientId">The client id to delete the stock for.</param>
        /// <returns>A boolean flag to indicate whether the deletion succeeded.</returns>
        public static bool DeleteByClientId(int clientId)
        {
            return DeleteByClientId(new List<int> {clientId});
        }

        /// <summary>
        /// Deletes all of the stock for the clients with the given id's.
        /// </summary>
        /// <param name="clientIds">A collection of client id's to delete the stock for.</param>
        /// <returns>A boolean flag to indicate whether the deletion succeeded.</returns>
        public static bool DeleteByClientId(List<int> clientIds)
        {
            try
            {
                // Kit parts are found through these Stock rows, so
                // StockKitPartDAL.DeleteByClientId must run before this. Once the Stock rows are
                // gone, those parts can no longer be matched.
                var sql = String.Format(@"DELETE
                                            FROM  Stock
                                            WHERE ClientId IN ({0})", IdListToParameterList(clientIds));

                using (var databaseConnection = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    databaseConnection.Execute(sql);
                }

                return true;
            } catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        /// <summary>
        /// Deletes all of the stock in the database.
        /// </summary>
        /// <returns>A boolean flag to indicate whether the deletion succeeded.</returns>
        public static bool DeleteAll()
        {
            try
            {
                using (var databaseConnection = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    databaseConnection.DeleteAll<StockDTO>();
                }

                return true;
            } catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns the stock item query for the given stock id.
        /// </summary>
        /// <param name="stockId">The id of the stock item to find.</param>
        /// <returns>The stock item object.</returns>
        public static StockDTO FindById(int stockId)
        {
            // The null-conditional covers a failed query (null list). SingleOrDefault then gives
            // null when no row matches, and throws if more than one row comes back.
            return FindById(new[] { stockId })?.SingleOrDefault();
        }

        /// <summary>
        /// Returns the stock items with the given ids.
        /// </summary>
        /// <param name="stockIds">The ids of the stock items to find.</param>
        /// <returns>The list of stock items.</returns>
        public static List<StockDTO> FindById(IEnumerable<int> stockIds)
        {
            try
            {
                var sql = String.Format(@"SELECT  *
                                            FROM  Stock
                                            WHERE Id IN ({0})", IdListToParameterList(stockIds));

                using (var databaseConnection = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    // Query returns an already filled list, so returning it from inside the using
                    // is fine after the connection is disposed.
                    return databaseConnection.Query<StockDTO>(sql);
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                // Null, not an empty list, signals a failure. An empty list means no matching
                // rows.
                return null;
            }
        }

        /// <summary>
        /// Returns the list of stock that belongs to the client with the given id.
        /// </summary>
        /// <param name="clientId">The client id of the stock.</param>
        /// <returns>The list of Stock that belongs to the client.</returns>
        public static List<StockDTO> FindByClientId(int clientId)
        {
            try
            {
                using (var databaseConnection = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    // ToList must run inside the using: the Table query is deferred and only reads
                    // the database when enumerated, which needs the connection still open.
                    return databaseConnection.Table<StockDTO>().Where(s => s.ClientId == clientId).ToList();
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the list of stock that corresponds to the Task with the given ID.
        /// </summary>
        /// <param name="taskId">the ID of the task to get the stock for.</param>
        /// <returns>The list of Stock that correspond to the Task with Id of Task.Id</returns>
        public static List<StockDTO> FindByTaskId(int taskId)
        {
            return FindByTaskId(new List<int> {taskId});
        }

        /// <summary>
        /// Returns the list of stock that corresponds to the Task with the given ID.
        /// </summary>
        /// <param name="taskIds">the ID's of the task to get the stock for.</param>
        /// <returns>The list of Stock that correspond to the Task with Id of Task.Id</returns>
        public static List<StockDTO> FindByTaskId(List<int> taskIds)
        {
            try
            {
                // Only these six columns are read; other StockDTO properties keep their defaults.
                // A stock item appears once per matching TaskStock row, so one linked to two of
                // the given tasks is returned twice.
                var sql = String.Format(@"SELECT  s.Id,
                                                    s.Code, 
                                                    s.Description, 
                                                    s.StockCategoryId, 
                                                    s.IsKit, 
                                                    s.ClientId
                                            FROM  TaskStock ts
                                            INNER JOIN Stock s ON ts.StockId = s.Id
                                            WHERE ts.TaskId IN ({0})", IdListToParameterList(taskIds));

                using (var databaseConnection = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    return databaseConnection.Query<StockDTO>(sql).ToList();
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }
    }
}

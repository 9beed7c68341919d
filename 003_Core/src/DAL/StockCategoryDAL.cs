using System;
using System.Collections.Generic;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using SQLite;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    /// <summary>
    /// Every method opens its own connection and turns a SQLiteException into a logged failure
    /// (false); other exceptions, such as from a null list, are not caught.
    /// </summary>
    public class StockCategoryDAL : BaseDAL
    {
        public static bool InsertOrUpdate(StockCategoryDTO stockCategory)
        {
            return InsertOrUpdate(new List<StockCategoryDTO> { stockCategory });
        }

        public static bool InsertOrUpdate(List<StockCategoryDTO> stockCategories)
        {
            try
            {
                using (SQLiteConnection connection = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    // All rows go in one transaction. If any insert throws, Commit is skipped and
                    // nothing from the batch is committed.
                    connection.BeginTransaction();
                    // InsertOrReplace replaces an existing row with the same primary key, so every
                    // column is taken from the DTO.
                    stockCategories.ForEach(sc => connection.InsertOrReplace(sc));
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
        /// Deletes all of the stock categories that are bound to the given client id.
        /// </summary>
        /// <param name="clientId">A client id to delete all of the stock categories for.</param>
        /// <returns>A boolean flag to indicate whether the deletion has succeeded.</returns>
        public static bool DeleteByClientId(int clientId)
        {
            return DeleteByClientId(new List<int> {clientId});
        }

        /// <summary>
        /// Deletes all of the stock categories that are bound to the given client ids.
        /// </summary>
        /// <param name="clientIds">A collection of client ids to delete all of the stock categories for.</param>
        /// <returns>A boolean flag to indicate whether the deletion has succeeded.</returns>
        public static bool DeleteByClientId(List<int> clientIds)
        {
            try
            {
                // A single DELETE statement is atomic by itself, so unlike the insert path no
                // explicit transaction is needed.
                var sql = String.Format(@"DELETE
                                            FROM  StockCategory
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
        /// Deletes all of the stock categories in the database.
        /// </summary>
        /// <returns>A boolean flag to indicate whether the deletion has succeeded.</returns>
        public static bool DeleteAll()
        {
            try
            {
                using (var databaseConnection = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    databaseConnection.DeleteAll<StockCategoryDTO>();
                }

                return true;
            } catch( SQLiteException ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }
    }
}

/*
 * Stores and reads outlets in the local SQLite Outlet table. Outlets are kept or dropped according
 * to whether any row in the Job table references them. Each method opens and disposes its own
 * connection, so calls share no state. A SQLiteException is logged and returned as false or null.
 */
using System.Collections.Generic;
using System.Linq;

using SQLite;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.DAL.Common;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    public class OutletDAL : BaseDAL
    {
        public static bool InsertOrUpdate(OutletDTO outlet)
        {
            var outlets = new List<OutletDTO>();
            outlets.Add(outlet);
            return InsertOrUpdate(outlets);
        }

        /// <summary>
        /// All rows go through one transaction, and InsertOrReplace overwrites outlets with the
        /// same primary key. If any write throws, Commit is skipped and SQLite rolls back the open
        /// transaction when the connection is disposed, so false means nothing from the batch was
        /// kept.
        /// </summary>
        public static bool InsertOrUpdate(List<OutletDTO> outlets)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    conn.BeginTransaction();
                    outlets.ForEach(o => { conn.InsertOrReplace(o); });
                    conn.Commit();
                }
                return true;
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        public static bool DeleteUnusedOutlets()
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    // Removes outlets whose Id appears in no Job.OutletId, so the result depends
                    // on the current jobs, and deleting jobs first lets their outlets go here. For
                    // example, with jobs referencing outlets 1 and 2 and outlets 1, 2 and 3
                    // stored, only outlet 3 is deleted. ItlOutlet rows for removed outlets stay
                    // behind, and ItlOutletDAL.FindUnused reports them.
                    conn.Execute(@"DELETE
                                       FROM Outlet
                                       WHERE Id NOT IN (SELECT DISTINCT OutletId
                                                        FROM Job)");
                }
                return true;
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        public static bool DeleteAll()
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    conn.DeleteAll<OutletDTO>();
                }
                return true;
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        public static OutletDTO FindById(int id)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    // Returns null both when no outlet has this id and when the query fails.
                    return conn.Table<OutletDTO>().SingleOrDefault(o => o.Id == id);
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static List<OutletDTO> FindByUserId(int userId)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    // The join reaches outlets through the user's jobs. DISTINCT makes an outlet
                    // with several of that user's jobs appear once, and outlets with no job for
                    // the user are left out.
                    return conn.Query<OutletDTO>(@"SELECT  DISTINCT
                                               o.Id,
                                               o.Reference, 
                                               o.Name, 
                                               o.AddressOne, 
                                               o.AddressTwo, 
                                               o.AddressThree, 
                                               o.PostCode, 
                                               o.Phone,
                                               o.ClientId
                                       FROM Outlet o
                                       INNER JOIN Job j ON o.Id = j.OutletId
                                       WHERE j.AssignedToUserId = ?", userId);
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

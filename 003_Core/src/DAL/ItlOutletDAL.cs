/*
 * Stores and queries the ItlOutlet rows, which link to the Outlet table through OutletId, in the
 * local SQLite database at IO.DatabaseFilePath. Each method opens its own connection and disposes
 * it, so calls share no state and need no set order. The single-item overloads wrap their argument
 * in a one-element collection and call the list version. A SQLiteException is logged and turned
 * into false or null, while any other exception reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SQLite;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.DAL.Common;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    public partial class ItlOutletDAL : BaseDAL
    {
        public static bool InsertOrUpdate(ItlOutletDTO outlet)
        {
            var outlets = new List<ItlOutletDTO>();
            outlets.Add(outlet);
            return InsertOrUpdate(outlets);
        }

        /// <summary>
        /// All rows are written in one transaction, and InsertOrReplace overwrites a row with the
        /// same primary key instead of failing. If a write throws, Commit is skipped and the
        /// connection is disposed with the transaction still open, which SQLite rolls back, so none
        /// of the batch is kept and the method returns false. A null list throws
        /// NullReferenceException, which is not caught here.
        /// </summary>
        public static bool InsertOrUpdate(List<ItlOutletDTO> outlets)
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

        public static bool DeleteByOutletId(int outletId)
        {
            var ids = new List<int>();
            ids.Add(outletId);
            return DeleteByOutletId(ids);
        }

        public static bool DeleteByOutletId(List<int> outletIds)
        {
            try
            {
                // The IN list text comes from IdListToParameterList and is spliced in with
                // String.Format, so Execute below is called with no bound arguments.
                var sql = String.Format(@"DELETE
                                            FROM   ItlOutlet
                                            WHERE  OutletId IN ({0})", IdListToParameterList(outletIds));
                                          
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    conn.Execute(sql);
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
                    conn.DeleteAll<ItlOutletDTO>();
                }
                return true;
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        public static ItlOutletDTO FindByOutletId(int outletId)
        {
            // A failed query gives null, which passes through ?. as null, and no matching row also
            // gives null. More than one matching row makes SingleOrDefault throw
            // InvalidOperationException, which is not caught.
            return FindByOutletId(new int[] { outletId })?.SingleOrDefault();
        }

        public static List<ItlOutletDTO> FindByOutletId(IEnumerable<int> outletIds)
        {
            try
            {
                var sql = String.Format(@"SELECT *
                                            FROM   ItlOutlet
                                            WHERE  OutletId IN ({0})", IdListToParameterList(outletIds));

                using (var conn = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    return conn.Query<ItlOutletDTO>(sql);
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }
    

        /// <summary>
        /// Returns ids of Outlet rows for client 392 that have no ItlOutlet row yet. For example,
        /// if that client's outlets are 5, 6 and 7 and only 6 has an ItlOutlet row, the result is
        /// [5, 7]. The aliased Value column is read through SingleValue.
        /// </summary>
        public static List<int> FindMissingOutlets()
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    return conn.Query<SingleValue>(@"SELECT Id AS Value                                                    
                                       FROM  Outlet
                                       WHERE ClientId = 392
                                       AND   Id NOT IN (SELECT OutletId
                                                        FROM ItlOutlet)").Select(sv => sv.Value).ToList();
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }
        
        /// <summary>
        /// This is the reverse check: it finds ItlOutlet rows whose OutletId no longer matches any
        /// Outlet.Id. This can happen after OutletDAL.DeleteUnusedOutlets removes outlets, because
        /// that method leaves ItlOutlet untouched.
        /// </summary>
        public static List<ItlOutletDTO> FindUnused()
        {
            try
            {
                using(var conn = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    return conn.Query<ItlOutletDTO>(@"SELECT  OutletId, 
                                               OutletSize,
                                               OutletType,
                                               OutletSector,
                                               UnitType, 
                                               InstallationDate,
                                               UnitSize,
                                               Manufacturer,
                                               NumberOfShelves
                                       FROM    ItlOutlet
                                       WHERE OutletId NOT IN (SELECT Id
                                                              FROM Outlet)").ToList();
                }
            }
            catch(SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

    }
}

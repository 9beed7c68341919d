/*
 * Persists UserPdaConfigurationDTO rows, per-user settings grouped by a TypeId, in the local
 * SQLite database. Insert adds rows with plain inserts and Update upserts them, each inside one
 * transaction per batch. Deletion works per user or for the whole table. Only list overloads
 * exist, so callers wrap a single setting themselves. SQLite errors are logged and returned as
 * false or null.
 */
using System.Collections.Generic;
using System.Linq;

using SQLite;

using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    public class UserPdaConfigurationDAL : BaseDAL
    {
        public static bool Insert(List<UserPdaConfigurationDTO> configs)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // If any item in the batch throws, Commit is skipped and false is returned, so
                    // the batch is not committed.
                    conn.BeginTransaction();
                    // Plain Insert does not replace a stored row. Update below is the method that
                    // overwrites by primary key.
                    configs.ForEach(n => conn.Insert(n));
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

        public static bool Update(List<UserPdaConfigurationDTO> configs)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    conn.BeginTransaction();
                    // InsertOrReplace adds a setting whose key is new and overwrites one whose key
                    // exists, so Update can also create rows.
                    configs.ForEach(c => conn.InsertOrReplace(c));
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

        public static bool DeleteByUserId(int userId)
        {
            try
            {
                // The int userId is formatted straight into the IN clause, giving for example
                // WHERE UserId IN (42). Execute then runs the text without bound parameters and
                // removes every setting of that user.
                string query = string.Format(@"DELETE
                                            FROM  UserPdaConfiguration
                                            WHERE UserId IN ({0})", userId);

                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    conn.Execute(query);
                }
                // Success does not depend on any row being deleted.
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
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    conn.DeleteAll<UserPdaConfigurationDTO>();
                }
                return true;
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns a list, not one row. For example, TypeId 3 and UserId 42 return every setting
        /// matching both values, an empty list if none match, or null after a logged SQLite error.
        /// </summary>
        public static List<UserPdaConfigurationDTO> FindById(int typeId, int userId)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    return conn.Table<UserPdaConfigurationDTO>().Where(c => c.TypeId == typeId)
                                                                .Where(c => c.UserId == userId)
                                                                .ToList();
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

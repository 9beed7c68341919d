/*
 * Stores and queries UserLocationDTO rows, several locations per user keyed by UserId, in the
 * local SQLite database. Saving wraps a single item in a list and upserts the batch in one
 * transaction, as the user DAL does. Deletion works either per user through raw SQL or for the
 * whole table through the mapped type. Each call opens its own connection, and SQLite failures are
 * logged and reported as false or null instead of thrown.
 */
using System.Collections.Generic;
using System.Linq;

using SQLite;

using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    public class UserLocationDAL : BaseDAL
    {
        public static bool InsertOrUpdate(UserLocationDTO location)
        {
            List<UserLocationDTO> locations = new List<UserLocationDTO>();
            locations.Add(location);
            return InsertOrUpdate(locations);
        }

        public static bool InsertOrUpdate(List<UserLocationDTO> locations)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // The whole batch shares one transaction. A failing InsertOrReplace skips
                    // Commit, so the method returns false without committing any of the batch.
                    conn.BeginTransaction();
                    // InsertOrReplace overwrites a location whose primary key is already stored
                    // and adds one whose key is new.
                    locations.ForEach(l => conn.InsertOrReplace(l));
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

        public static bool Delete(int userId)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // This raw SQL names the UserLocation table directly, while DeleteAll and the
                    // queries use the mapping of UserLocationDTO, so both must refer to the same
                    // table. The ? binds userId and removes every location of that user.
                    conn.Execute(@"DELETE
                                       FROM UserLocation
                                       WHERE UserId = ?",
                                 userId);
                }
                // True means the statement ran, not that any row was removed. A user with no
                // locations still reports success.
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
                    conn.DeleteAll<UserLocationDTO>();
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
        /// Returns every location of every user, and returns null only on a logged SQLite error.
        /// </summary>
        public static List<UserLocationDTO> All()
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    return conn.Table<UserLocationDTO>().ToList();
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static List<UserLocationDTO> FindByUserId(int userId)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // Filters on UserId, so a user with no locations yields an empty list rather
                    // than null.
                    return conn.Table<UserLocationDTO>().Where(l => l.UserId == userId).ToList();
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

/*
 * Saves, deletes and reads Timing rows in the local SQLite database, keyed for lookup and deletion
 * by UserId. Single-item overloads wrap their argument in a list and call the list version. Each
 * method opens its own connection, and a SQLiteException is logged and returned as false for
 * writes or null for reads.
 */
using System.Collections.Generic;
using System.Linq;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    public class TimingDAL : BaseDAL
    {
        public static bool InsertOrUpdate(TimingDTO timing)
        {
            var timings = new List<TimingDTO> { timing };
            return InsertOrUpdate(timings);
        }

        /// <summary>
        /// Every timing is written in one transaction that is committed after the loop, and
        /// InsertOrReplace overwrites a row whose primary key already exists. Exceptions other than
        /// SQLiteException are not caught here.
        /// </summary>
        public static bool InsertOrUpdate(List<TimingDTO> timings)
        {
            try
            {
                using (var conn = new SQLite.SQLiteConnection(RalviNia.Pda.Sidekick.Common.IO.DatabaseFilePath))
                {
                    // Begin transaction
                    conn.BeginTransaction();

                    // Loop through the timings and insert or update them
                    timings.ForEach(t =>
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

        public static bool DeleteByUserId(int userId)
        {
            var userIds = new List<int> { userId };
            return DeleteByUserId(userIds);
        }

        public static bool DeleteByUserId(List<int> userIds)
        {
            try
            {
                // IdListToParameterList supplies the text for the IN list, so a single DELETE
                // removes the timings of every user given.
                var deleteSql = string.Format(@"DELETE
                                            FROM  Timing
                                            WHERE UserId IN ({0})", IdListToParameterList(userIds));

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

        public static bool DeleteAll()
        {
            try
            {
                using (var conn = new SQLite.SQLiteConnection(RalviNia.Pda.Sidekick.Common.IO.DatabaseFilePath))
                {
                    // Empties the Timing table for all users.
                    conn.DeleteAll<TimingDTO>();
                }

                return true;
            }
            catch (SQLite.SQLiteException e)
            {
                Logging.SaveException(e);

                return false;
            }
        }

        public static List<TimingDTO> FindByUserId(int userId)
        {
            try
            {
                using (var conn = new SQLite.SQLiteConnection(RalviNia.Pda.Sidekick.Common.IO.DatabaseFilePath))
                {
                    // Returns the timings of one user, an empty list when the user has none, or
                    // null after a logged SQLite error.
                    return conn.Table<TimingDTO>().Where(t => t.UserId == userId).ToList();
                }
            }
            catch (SQLite.SQLiteException e)
            {
                Logging.SaveException(e);

                return null;
            }
        }

    }
}

/*
 * Manages UserNotificationDTO rows in the local SQLite database: batched inserts and updates,
 * deletion per user, for the whole table or by age, and reads of one user's notifications with an
 * unread count. Writes are split into Insert and Update rather than an upsert, so callers must
 * know whether a row already exists. In every read, unread means HasBeenAcknowledged is false, and
 * lists come back with the most recently reminded first. Each method opens its own connection and
 * turns a SQLiteException into a logged false, null or 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SQLite;

using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    public sealed class UserNotificationDAL : BaseDAL
    {
        /// <summary>
        /// The single-item overloads wrap their argument in a list so that one transaction path
        /// serves both.
        /// </summary>
        public static bool Insert(UserNotificationDTO notification)
        {
            List<UserNotificationDTO> notifications = new List<UserNotificationDTO>();
            notifications.Add(notification);
            return Insert(notifications);
        }

        public static bool Insert(List<UserNotificationDTO> notifications)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // Inserts are grouped in one transaction. A failure on any item skips Commit,
                    // and the method returns false.
                    conn.BeginTransaction();
                    // Insert never replaces an existing row, unlike the InsertOrReplace used by
                    // the user and location DALs.
                    notifications.ForEach(n => conn.Insert(n));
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

        public static bool Update(UserNotificationDTO notification)
        {
            List<UserNotificationDTO> notifications = new List<UserNotificationDTO>();
            notifications.Add(notification);
            return Update(notifications);
        }

        public static bool Update(List<UserNotificationDTO> notifications)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    conn.BeginTransaction();
                    // Update writes by primary key. A DTO whose key is not stored changes nothing
                    // and still counts as success, because only a thrown exception leads to false.
                    notifications.ForEach(n => conn.Update(n));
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
            // Delegates to the list overload so that one IN query handles one user or many.
            return DeleteByUserId(new int[] { userId });
        }

        public static bool DeleteByUserId(IEnumerable<int> userIds)
        {
            try
            {
                // The output of IdListToParameterList is formatted into the IN (...) clause.
                // Execute then runs the text with no bound parameters, so every id travels inside
                // the query string.
                string query = string.Format(@"DELETE
                                               FROM  UserNotification
                                               WHERE UserId IN ({0})", IdListToParameterList(userIds));

                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    conn.Execute(query);
                }
                // True means the statement ran. Users with no notifications still report success.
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
                    conn.DeleteAll<UserNotificationDTO>();
                }
                return true;
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);                
                return false;
            }
        }

        public static bool DeleteHistoric(DateTime threshold)
        {
            try
            {
                string query = string.Format(@"DELETE
                                            FROM  UserNotification
                                            WHERE DateCreated < ?", threshold);

                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // threshold binds to the ? placeholder, so every notification created strictly
                    // before it is removed. One created exactly at threshold stays.
                    conn.Execute(query, threshold);
                }
                return true;
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        public static int GetUnreadCountByUserId(int userId)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // Counts only this user's notifications whose HasBeenAcknowledged is false.
                    // For example, three rows for the user with one acknowledged give 2. A return
                    // of 0 can also mean a logged SQLite error.
                    return conn.Table<UserNotificationDTO>().Where(n => n.UserId == userId)
                                                            .Count(n => n.HasBeenAcknowledged == false);
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return 0;
            }
        }

        public static List<UserNotificationDTO> FindByUserId(int userId)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // Sorts by DateLastReminded descending, so the most recently reminded
                    // notification comes first. An unknown user gives an empty list, while null
                    // means a logged error.
                    return conn.Table<UserNotificationDTO>().Where(n => n.UserId == userId)
                                                            .OrderByDescending(n => n.DateLastReminded)
                                                            .ToList();
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static List<UserNotificationDTO> FindUnreadByUserId(int userId)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // Uses the same ordering as FindByUserId but keeps only unacknowledged rows,
                    // so on the same data its length equals GetUnreadCountByUserId.
                    return conn.Table<UserNotificationDTO>().Where(n => n.UserId == userId)
                                                            .Where(n => n.HasBeenAcknowledged == false)
                                                            .OrderByDescending(n => n.DateLastReminded)                                                            
                                                            .ToList();
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static UserNotificationDTO FindById(int id)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // SingleOrDefault gives null when no row has this Id. More than one match
                    // raises InvalidOperationException, which the SQLiteException handler does not
                    // catch.
                    return conn.Table<UserNotificationDTO>().SingleOrDefault(n => n.Id == id);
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

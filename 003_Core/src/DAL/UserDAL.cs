/*
 * Reads and writes UserDTO rows in the local SQLite database file at IO.DatabaseFilePath, and
 * every method opens and disposes its own connection. Both save paths end in the list overload of
 * InsertOrUpdate, because the single-user overload wraps its argument in a list. Only
 * SQLiteException is caught. It is logged and turned into false or null, so callers must check the
 * return value.
 */
using System.Collections.Generic;
using System.Linq;

using SQLite;

using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    public class UserDAL : BaseDAL
    {
        /// <summary>
        /// Builds a one-element list so that single and batch saves share the same transaction
        /// code.
        /// </summary>
        public static bool InsertOrUpdate(UserDTO user)
        {
            List<UserDTO> users = new List<UserDTO>();
            users.Add(user);
            return InsertOrUpdate(users);
        }

        public static bool InsertOrUpdate(List<UserDTO> users)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // All upserts run in one transaction. If any InsertOrReplace throws, Commit is
                    // skipped and the method returns false without committing the batch.
                    conn.BeginTransaction();
                    // InsertOrReplace matches on the DTO's primary key, so a user who is already
                    // stored is overwritten whole rather than duplicated. A null list throws
                    // NullReferenceException here, which the SQLiteException handler does not
                    // catch.
                    users.ForEach(u => conn.InsertOrReplace(u));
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

        public static bool DeleteAll()
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    conn.DeleteAll<UserDTO>();
                }
                return true;
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        public static UserDTO FindById(int id)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // SingleOrDefault yields null when no row has this Id, and more than one match
                    // raises InvalidOperationException outside the handler. A null result
                    // therefore means either no such user or a logged database error.
                    return conn.Table<UserDTO>().SingleOrDefault(u => u.Id == id);
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static UserDTO FindByUsername(string username)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // The username must match exactly. A null result cannot tell an unknown
                    // username apart from a logged SQLite error.
                    return conn.Table<UserDTO>().SingleOrDefault(u => u.Username == username);
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static List<UserDTO> GetAll()
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // An empty table gives an empty list, and null is returned only after a logged
                    // SQLite error.
                    return conn.Table<UserDTO>().ToList();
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

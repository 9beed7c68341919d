/*
 * Reads and writes abort code rows in the local SQLite database. Each call opens its own
 * connection to the file at IO.DatabaseFilePath and closes it before returning. The connection
 * type is BaseDAL's, so the false argument is ignored and dates are stored as ticks. Writes go
 * through one transaction. Client-scoped queries build an IN list from the ids. SQLite errors are
 * logged and returned as false or null instead of being thrown.
 */
using System.Collections.Generic;
using System.Linq;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using SQLite;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    public partial class AbortCodeDAL : BaseDAL
    {
        public static bool InsertOrUpdate(AbortCodeDTO abortCode)
        {
            // Wraps the single code in a list so one row takes the same batched, transactional
            // path.
            var abortCodes = new List<AbortCodeDTO> {abortCode};
            return InsertOrUpdate(abortCodes);
        }

        public static bool InsertOrUpdate(List<AbortCodeDTO> abortCodes)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // Running every InsertOrReplace in one transaction writes the batch together;
                    // an error before Commit leaves none of it saved. InsertOrReplace overwrites a
                    // stored row with the same primary key.
                    conn.BeginTransaction();
                    abortCodes.ForEach(ac => conn.InsertOrReplace(ac));
                    conn.Commit();
                }

                return true;
            }
            catch (SQLiteException exception)
            {
                Logging.SaveException(exception);
                return false;
            }
        }

        public static bool DeleteByClientId(int clientId)
        {
            return DeleteByClientId(new[] {clientId});
        }

        public static bool DeleteByClientId(IEnumerable<int> clientIds)
        {
            try
            {
                // The ids are written into the SQL as plain numbers, so clientIds 4 and 7 give
                // WHERE ClientId IN (4, 7). All ids go into one statement, unlike
                // BaseDAL.ChunkDeletes.
                var query = string.Format(@"DELETE
                                               FROM  AbortCode
                                               WHERE ClientId IN ({0})", IdListToParameterList(clientIds));

                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    conn.Execute(query);
                }

                return true;
            }
            catch (SQLiteException exception)
            {
                Logging.SaveException(exception);
                return false;
            }
        }

        public static bool DeleteAll()
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // Empties the whole table, whichever client each code belongs to.
                    conn.DeleteAll<AbortCodeDTO>();
                }

                return true;
            }
            catch (SQLiteException exception)
            {
                Logging.SaveException(exception);
                return false;
            }
        }

        public static AbortCodeDTO FindById(int id)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // Returns null when no row has this id, and also when the database read fails.
                    return conn.Table<AbortCodeDTO>().SingleOrDefault(a => a.Id == id);
                }
            }
            catch (SQLiteException exception)
            {
                Logging.SaveException(exception);
                return null;
            }
        }

        public static AbortCodeDTO FindByClientIdAndName(int clientId, string name)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // A row matches only when both the client id and the exact name are equal.
                    return
                        conn.Table<AbortCodeDTO>()
                            .SingleOrDefault(ac => ac.ClientId == clientId && ac.Name == name);
                }
            }
            catch (SQLiteException exception)
            {
                Logging.SaveException(exception);
                return null;
            }
        }

        public static List<AbortCodeDTO> FindByClientId(int clientId)
        {
            return FindByClientId(new[] {clientId});
        }

        public static List<AbortCodeDTO> FindByClientId(IEnumerable<int> clientIds)
        {
            try
            {
                // Uses the same IN list as DeleteByClientId, so one query returns codes for every
                // given client.
                var query = string.Format(@"SELECT *
                                               FROM  AbortCode
                                               WHERE ClientId IN ({0})", IdListToParameterList(clientIds));

                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // On a database error the caller gets null rather than an empty list, so
                    // callers must check for null.
                    return conn.Query<AbortCodeDTO>(query);
                }
            }
            catch (SQLiteException exception)
            {
                Logging.SaveException(exception);
                return null;
            }
        }
    }
}

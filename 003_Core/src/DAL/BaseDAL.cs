using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalviNia.Pda.Sidekick.Common;
using SQLite;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    public class BaseDAL
    {
        public enum QueryOrder
        {
            Descending = 0,
            Ascending = 1
        }

        /// <summary>
        ///     The connection every DAL opens. Dates are always stored as ticks, whatever
        ///     the caller passes, so that tables and views read them the same way.
        /// </summary>
        protected class SQLiteConnection : SQLite.SQLiteConnection
        {
            /// <summary>
            /// storeDateTimeAsTicks is ignored, so passing false still stores ticks.
            /// </summary>
            public SQLiteConnection(string databasePath, bool storeDateTimeAsTicks = true)
                : base(databasePath, true)
            {
            }
        }

        private const int DeleteChunkSize = 500;

        /// <summary>
        /// There is one connection per thread, so ActionQueryAsync on a pool thread never shares
        /// the caller's connection.
        /// </summary>
        [ThreadStatic]
        private static SQLiteConnection _connection;

        protected static string DatabaseFilePath
        {
            get { return IO.DatabaseFilePath; }
        }

        /// <summary>
        ///     The connection of the running ActionQuery; repeated calls return the same one.
        /// </summary>
        protected static SQLiteConnection GetConnection()
        {
            // The connection is created lazily. ActionQuery disposes it and clears the field, so
            // the next ActionQuery opens a fresh one.
            return _connection ?? (_connection = new SQLiteConnection(DatabaseFilePath));
        }

        /// <summary>
        ///     Runs a query on one connection, commits any transaction it began and closes the connection.
        ///     On a database error, or a single row asked for and not found, the transaction is rolled back,
        ///     the error logged and the default value returned.
        /// </summary>
        protected static T ActionQuery<T>(Func<T> action)
        {
            // Do not call ActionQuery from inside another on the same thread, because the inner
            // finally disposes the shared connection and clears the field.
            try
            {
                var result = action();
                // Read-only actions begin no transaction, so there is nothing to commit.
                if (_connection != null && _connection.IsInTransaction)
                {
                    _connection.Commit();
                }
                return result;
            }
            catch (Exception exception) when (exception is SQLiteException || exception is InvalidOperationException)
            {
                if (_connection != null && _connection.IsInTransaction)
                {
                    _connection.Rollback();
                }
                Logging.SaveException(exception);
                // The default is false for bool and null for lists, so callers must check for
                // null. Other exception types propagate, and the finally block still disposes the
                // connection.
                return default(T);
            }
            finally
            {
                if (_connection != null)
                {
                    _connection.Dispose();
                    _connection = null;
                }
            }
        }

        protected static Task<T> ActionQueryAsync<T>(Func<T> action)
        {
            return Task.Run(() => ActionQuery(action));
        }

        /// <summary>
        ///     Runs a delete whose sql holds "IN ({0})" for the ids, a chunk of ids at a time.
        /// </summary>
        protected static void ChunkDeletes(SQLiteConnection conn, string sql, IEnumerable<int> ids)
        {
            var idList = ids.ToList();
            // For example, 1,200 ids run three statements of 500, 500 and 200 ids. No ids run no
            // statement.
            for (var i = 0; i < idList.Count; i += DeleteChunkSize)
            {
                conn.Execute(string.Format(sql, IdListToParameterList(idList.Skip(i).Take(DeleteChunkSize))));
            }
        }

        protected static string IdListToParameterList(IEnumerable<int> ids)
        {
            // Ids are written into the SQL text rather than bound, so [3, 7] gives "3, 7". Empty
            // input gives an empty string.
            return string.Join(", ", ids.Select(ParamName));
        }

        private static string ParamName(int id)
        {
            return id.ToString();
        }

        /// <summary>
        ///     Rebuilds the entire database file with a vacuum.
        /// 
        ///     Vacuum performs compact levelling if any pages or portions of pages in the
        ///     the database image are unused. As a result the number of free pages is zero. 
        /// </summary>
        public static bool Vacuum()
        {
            try
            {
                // Vacuum uses its own connection rather than the thread's, and the false argument
                // is ignored.
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    conn.Execute(
                        "VACUUM");
                    return true;
                }
            }
            catch (SQLiteException exception)
            {
                Logging.SaveException(exception);
                return false;
            }
        }
    }
}

using System.Collections.Generic;
using System.Linq;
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

        protected static string IdListToParameterList(IEnumerable<int> ids)
        {
            return ids.Select(ParamName).Aggregate((c, n) => string.Format("{0}, {1}", c, n));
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

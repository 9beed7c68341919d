/*
 * Stores and reads jobs in the local SQLite Job table. It provides batch upserts, deletes, lookups
 * by id and user, per-user job-to-status maps, distinct lists of dates, types and statuses, and a
 * user job list whose sort order the caller chooses. Each method opens and disposes its own
 * connection, so calls share no state. SQLite errors are logged and reported as false, null or -1,
 * depending on the return type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using SQLite;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.DAL.Common;

namespace RalviNia.Pda.Sidekick.Core.DAL
{

    public class JobDAL : BaseDAL
    {
        public static bool InsertOrUpdate(JobDTO job)
        {
            var jobs = new List<JobDTO>();
            jobs.Add(job);
            return InsertOrUpdate(jobs);
        }

        /// <summary>
        /// The batch is committed as a single transaction, and InsertOrReplace overwrites jobs that
        /// have the same primary key. A throw before Commit leaves the transaction open when the
        /// connection is disposed, so SQLite rolls the whole batch back and false is returned.
        /// </summary>
        public static bool InsertOrUpdate(List<JobDTO> jobs)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    conn.BeginTransaction();
                    jobs.ForEach(j => { conn.InsertOrReplace(j); });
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

        public static JobDTO Find(int id)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    // Returns null both when no job has this id and when the query fails, so
                    // callers cannot tell the two apart.
                    return conn.Table<JobDTO>().SingleOrDefault(j => j.Id == id);
                }
            }
            catch(SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

      
        public static bool Delete(int id)
        {
            var ids = new List<int>();
            ids.Add(id);
            return Delete(ids);
        }

        public static bool Delete(List<int> ids)
        {
            try
            {
                // The id list is turned into IN-clause text by IdListToParameterList and formatted
                // into the statement, so Execute gets no bound arguments.
                var sql = String.Format(@"DELETE
                                            FROM  Job
                                            WHERE Id IN ({0})", IdListToParameterList(ids));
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

        /// <summary>
        /// Clears every job in the table for all users, not only the current one.
        /// </summary>
        public static bool DeleteAll()
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    conn.DeleteAll<JobDTO>();
                }
                return true;
            }
            catch(SQLiteException ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        /// <summary>
        /// Maps each of the user's job ids to its status id. For example, job 10 with status 2 and
        /// job 11 with status 3 give {10: 2, 11: 3}. Duplicate ids would make ToDictionary throw
        /// ArgumentException, which is not caught.
        /// </summary>
        public static Dictionary<int, int> LocalJobSummary(int userId)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    return conn.Table<JobDTO>().Where(j => j.AssignedToUserId == userId).ToDictionary(j => j.Id, j => j.StatusId);
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        /// <summary>
        /// Does the same as the overload above, but across all users.
        /// </summary>
        public static Dictionary<int, int> LocalJobSummary()
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    return conn.Table<JobDTO>().ToDictionary(j => j.Id, j => j.StatusId);
                }
            }
            catch(SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }
        
        public static List<DateTime> FindScheduledDatesByUserId(int userId)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    // DISTINCT plus ORDER BY gives each scheduled date once, earliest first.
                    // userId is bound to the ? placeholder, and SingleGenericValue maps the Value
                    // alias.
                    var values = conn.Query<SingleGenericValue<DateTime>>(@" SELECT DISTINCT ScheduledDate AS Value
                                        FROM   Job
                                        WHERE  AssignedToUserId = ?
                                        ORDER BY ScheduledDate ASC", userId);
                    return values.Select(v => v.Value).ToList();
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static List<int> FindJobTypesByUserId(int userId)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    // There is no ORDER BY, so the type ids come back in whatever order SQLite
                    // produces.
                    var values = conn.Query<SingleGenericValue<int>>(@" SELECT DISTINCT TypeId AS Value
                                        FROM   Job
                                        WHERE  AssignedToUserId = ?", userId);
                                        
                    return values.Select(v => v.Value).ToList();
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static List<int> FindJobStatusByUserId(int userId)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    var values = conn.Query<SingleGenericValue<int>>(@" SELECT DISTINCT StatusId AS Value
                                        FROM   Job
                                        WHERE  AssignedToUserId = ?", userId);

                    return values.Select(v => v.Value).ToList();
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static List<DateTime> FindRequiredDatesByUserId(int userId)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    // Follows the same pattern as FindScheduledDatesByUserId, but uses
                    // RequiredDate.
                    var values = conn.Query<SingleGenericValue<DateTime>>(@" SELECT DISTINCT RequiredDate AS Value
                                        FROM   Job
                                        WHERE  AssignedToUserId = ?
                                        ORDER BY RequiredDate ASC", userId);
                    return values.Select(v => v.Value).ToList();
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }
        
        public static List<JobDTO> FindByUserId(int userId, string orderBy, QueryOrder orderDirection)
        {
            try
            {
                // orderBy is pasted into the SQL text, so only letters, digits, underscore, dot,
                // comma and whitespace are accepted. A null value or one such as "Name;" returns
                // null before any connection opens, so a null result can mean either a rejected
                // sort or a database error.
                if (orderBy == null || !Regex.IsMatch(orderBy, @"^[A-Za-z0-9_.,\s]+$"))
                {
                    return null;
                }

                // The "##" marker takes the column list and "$$" takes the direction. For example,
                // "j.ScheduledDate" with Descending becomes "ORDER BY j.ScheduledDate DESC", and
                // any other QueryOrder value gives ASC. Because the regex rejects '#' and '$', the
                // first Replace cannot insert a marker that the second would change. The inner
                // joins drop jobs whose outlet, or whose outlet's client, is not stored locally.
                var sql = @"SELECT    j.Id,
                                        j.AssignedToUserId, 
                                        j.OutletId, 
                                        j.ClientJobNumber, 
                                        j.TypeId, 
                                        j.StatusId, 
                                        j.RequiredDate, 
                                        j.ScheduledDate, 
                                        j.Instructions,
                                        j.ServiceLevelId, 
                                        j.ProjectId,
                                        j.EngineerComments,
                                        j.CompletedDate,
                                        j.AbortCodeId,
                                        j.EstimatedMinutes
                                FROM Job j
                                INNER JOIN Outlet o ON j.OutletId = o.Id
                                INNER JOIN Client c ON o.ClientId = c.Id
                                WHERE AssignedToUserId = ?
                                ORDER BY ## $$"
                                .Replace("##", orderBy)
                                .Replace("$$", (orderDirection == QueryOrder.Descending) ? "DESC" : "ASC");
                                                                                         
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    
                    // userId is the only bound parameter and fills the single ? in the WHERE
                    // clause.
                    return conn.Query<JobDTO>(sql, userId).ToList();
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static List<JobDTO> FindByExclusiveUserId(int userId)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    // Returns every job assigned to anyone other than userId.
                    return conn.Table<JobDTO>().Where(j => j.AssignedToUserId != userId).ToList();
                }
            }
            catch(SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static List<JobDTO> FindByUserAndStatus(int userId, params int[] statusIds)
        {
            try
            {
                // userId is bound to the ? placeholder, while the status ids are formatted into
                // the IN clause. For example, statusIds {1, 4} select the user's jobs with status
                // 1 or 4.
                var sql = String.Format(@"SELECT  *
                                            FROM  Job
                                            WHERE AssignedToUserId = ?
                                            AND   StatusId IN ({0})", IdListToParameterList(statusIds));
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    return conn.Query<JobDTO>(sql, userId);
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static int GetCountByUserId(int userId)
        {
            try
            {
                using (var conn = new SQLiteConnection(IO.DatabaseFilePath))
                {
                    // Failure returns -1 so that callers can tell it apart from a real count of
                    // zero.
                    return conn.Table<JobDTO>().Count(j => j.AssignedToUserId == userId);
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return -1;
            }
        }
    }
}

/*
 * Runs read-only queries against the database views vwTaskList, vwJobList, vwStockList and
 * vwQuestionList and maps each result row onto a flat DTO. Query<T> fills DTO properties from
 * result columns of the same name, so each SELECT list decides which fields are populated. Every
 * method opens its own connection and binds its arguments to the ? placeholders in order. It
 * returns an empty list when nothing matches, or null after a logged SQLiteException.
 */
using System;
using System.Collections.Generic;

using SQLite;

using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    public class ViewDAL : BaseDAL
    {
        /// <summary>
        /// Returns the task rows of one job from vwTaskList in whatever order the view yields,
        /// since the query has no ORDER BY.
        /// </summary>
        public static List<TaskInformationDTO> FindTaskInformationByJobId(int jobId)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // A column added to vwTaskList does not reach TaskInformationDTO until it is
                    // also listed in this SELECT and has a property with the same name.
                    return conn.Query<TaskInformationDTO>(@"SELECT  TaskId,
                                               JobId,
                                               TypeId,
                                               Instructions,
                                               PhotoTaken,
                                               Ordinal,
                                               Actioned,
                                               Started,
                                               Finished,
                                               EngineerComments,
                                               AdditionalInformation,
                                               PhotoCount
                                       FROM vwTaskList
                                       WHERE JobId = ?",
                                               jobId);
                }
            }
            catch (SQLiteException ex)
            {
                // Null means a logged database error, which is distinct from the empty list
                // returned for a job with no tasks.
                Logging.SaveException(ex);
                return null;
            }
        }

        /// <summary>
        /// Only jobs whose AssignedToUserId equals userId are returned, and no ordering is applied.
        /// </summary>
        public static List<JobListDTO> FindJobListByUserId(int userId)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // The column names here must match JobListDTO property names, or those
                    // properties are left at their default values.
                    return conn.Query<JobListDTO>(@"SELECT  JobId,
                                               AssignedToUserId,
                                               RequiredDate,
                                               ScheduledDate,
                                               JobTypeId,
                                               JobStatusId,
                                               JobServiceLevelId,
                                               OutletId,
                                               OutletName,
                                               OutletPostcode,
                                               ProjectId,
                                               ProjectCode,
                                               ClientId,
                                               ClientName,
                                               HasInstructions,
                                               HasPatTest
                                       FROM vwJobList
                                       WHERE AssignedToUserId = ?",
                                               userId);
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        /// <summary>
        /// Filters one client's stock lines for one engineer. Rows with a NULL EngineerUserId
        /// appear for any userId. incKit and incNon pick the item kinds: both true returns kit and
        /// non-kit items, incKit alone returns only rows with IsKit = 1, and both false returns
        /// nothing. filter is matched with LIKE against StockCode joined directly to
        /// StockDescription, so the caller supplies any % wildcards. A filter without wildcards
        /// must equal the whole joined text.
        /// </summary>
        public static List<StockListDTO> FindStockListByUserId(int clientId, int userId, string filter, bool incKit, bool incNon, int minStockHolding, int minRequired)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // Arguments bind to the placeholders strictly by position: clientId, userId,
                    // incKit, incNon, filter, minRequired, minStockHolding. Required must be at
                    // least minRequired, and the five holding columns summed must reach
                    // minStockHolding. For example, Usable 2, Return 1 and the rest 0 total 3,
                    // which passes a minimum of 3 but not 4. A NULL in any of those columns makes
                    // the sum NULL and drops the row.
                    return conn.Query<StockListDTO>(@"SELECT   ClientId,
                                                Client,
                                                StockId,
                                                StockCode,
                                                StockDescription,
                                                IsKit,
                                                EngineerUserId,
                                                Usable,
                                                Uplift,
                                                Return,
                                                Storage,
                                                Transfer,
                                                Required
                                       FROM vwStockList
                                       WHERE ClientId = ?
                                       AND (EngineerUserId = ? OR EngineerUserId IS NULL)
                                       AND ((? = 1 AND IsKit = 1) OR (? = 1 AND IsKit = 0))
                                       AND (StockCode || StockDescription) LIKE ?
                                       AND Required >= ?
                                       AND (Usable + Uplift + Return + Storage + Transfer) >= ?",
                                               clientId, userId, incKit, incNon, filter, minRequired, minStockHolding);
                }
            }
            catch (SQLiteException ex)
            {
                // An SQL error, such as the view lacking one of the named columns, ends here and
                // yields null.
                Logging.SaveException(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the questions of one task sorted by Ordinal ascending. This is the only query in
        /// this class with a fixed order.
        /// </summary>
        public static List<QuestionListDTO> FindQuestionListByTaskId(int taskId)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // TaskId, LastAnsweredQuestionId and LastAnsweredQuestionOrdinal come back on
                    // every row alongside the question fields, so each QuestionListDTO carries the
                    // task's progress as well as its own question.
                    return conn.Query<QuestionListDTO>(@"SELECT 	QuestionId,
	                                            Version,
	                                            QuestionnaireId,
	                                            Question,
	                                            StoreAreaId,
	                                            Ordinal,
	                                            AnswerTypeId,
	                                            DropDownTypeId,
	                                            SkipId,
	                                            SkipCondition,
	                                            Answer,
	                                            Skipped,
	                                            Score,
	                                            Contribution,
	                                            Status,
                                                TaskId,
                                                LastAnsweredQuestionId,
	                                            LastAnsweredQuestionOrdinal
                                            FROM vwQuestionList
                                            WHERE TaskId = ?
                                            ORDER BY Ordinal",
                                               taskId);
                }
            }
            catch (SQLiteException ex)
            {
                // Null means a logged SQLite error, and an empty list means the task has no
                // questions in the view.
                Logging.SaveException(ex);
                return null;
            }
        }
    }
}

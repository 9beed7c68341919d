/*
 * Reads and writes TaskQuestionnaire rows in the local SQLite database file, with single-item
 * overloads that wrap their argument in a one-element list and pass it to the list version. Every
 * method opens its own short-lived connection, so no state is kept between calls. SQLite errors
 * are logged and turned into a failure value: false for writes and null for reads.
 * RequiredQuestionnaires reports which questionnaire versions the stored tasks refer to, and
 * FindByTaskId returns the questionnaire rows for given tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Core.DAL.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    public class TaskQuestionnaireDAL : BaseDAL
    {
        /// <summary>
        /// Returns exactly what the list overload returns for a one-element list.
        /// </summary>
        public static bool InsertOrUpdate(TaskQuestionnaireDTO taskQuestionnaire)
        {
            var taskQuestionnaires = new List<TaskQuestionnaireDTO> {taskQuestionnaire};
            return InsertOrUpdate(taskQuestionnaires);
        }

        /// <summary>
        /// All rows are written inside one transaction, which is committed only after every
        /// InsertOrReplace has run. InsertOrReplace overwrites any existing row that has the same
        /// primary key, so sending the same questionnaire twice leaves one row. Only
        /// SQLiteException is caught, and any other exception type reaches the caller.
        /// </summary>
        public static bool InsertOrUpdate(List<TaskQuestionnaireDTO> taskQuestionnaires)
        {
            try
            {
                using (var conn = new SQLite.SQLiteConnection(RalviNia.Pda.Sidekick.Common.IO.DatabaseFilePath))
                {
                    // Begin transaction
                    conn.BeginTransaction();
                    
                    // Loop through the task questionnaires and insert or update them
                    taskQuestionnaires.ForEach(t =>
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

        public static bool DeleteByTask(int taskId)
        {
            var taskIds = new List<int> { taskId };
            return DeleteByTask(taskIds);
        }

        public static bool DeleteByTask(List<int> taskIds)
        {
            try
            {
                // The text built by IdListToParameterList is formatted straight into the IN (...)
                // list, so one statement deletes the rows for every id given.
                var deleteSql = string.Format(@"DELETE
                                            FROM  TaskQuestionnaire
                                            WHERE TaskId IN ({0})", IdListToParameterList(taskIds));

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
                    // Removes every TaskQuestionnaire row but leaves the table in place.
                    conn.DeleteAll<TaskQuestionnaireDTO>();
                }

                return true;
            }
            catch (SQLite.SQLiteException e)
            {
                Logging.SaveException(e);

                return false;
            }
        }

        public static List<KeyValuePair<int, int>> RequiredQuestionnaires()
        {
            try
            {
                using (var conn = new SQLite.SQLiteConnection(RalviNia.Pda.Sidekick.Common.IO.DatabaseFilePath))
                {
                    // DISTINCT works on the whole (QuestionnaireId, Version) pair. For example,
                    // stored rows (5,1), (5,1) and (5,2) give (5,1) and (5,2), so one
                    // questionnaire can appear once for each version in use.
                    var pairs = conn.Query<PairValue<int, int>>(@"SELECT  DISTINCT
                                               QuestionnaireId AS Key,                                                               
                                               Version AS Value
                                       FROM    TaskQuestionnaire").ToList();

                    // PairValue is only a shape for mapping the query's Key and Value columns, and
                    // each row is copied into a standard KeyValuePair.
                    return pairs.Select(v => new KeyValuePair<int, int>(v.Key, v.Value)).ToList();
                }
            }
            catch (SQLite.SQLiteException e)
            {
                Logging.SaveException(e);

                // A null here means the query failed, while an empty list means no tasks have
                // questionnaires.
                return null;
            }
        }

        public static TaskQuestionnaireDTO FindByTaskId(int taskId)
        {
            var search = new List<int> { taskId };

            // The ?. returns null when the lookup failed, and SingleOrDefault returns null when no
            // row matches. SingleOrDefault throws InvalidOperationException if a task has more
            // than one questionnaire row, and that exception is not caught.
            return FindByTaskId(search)?.SingleOrDefault();
        }

        public static List<TaskQuestionnaireDTO> FindByTaskId(List<int> taskIds)
        {
            try
            {
                using (var conn = new SQLite.SQLiteConnection(RalviNia.Pda.Sidekick.Common.IO.DatabaseFilePath))
                {
                    // Returns the rows whose TaskId is in the given list, or null if SQLite raises
                    // an error.
                    return conn.Table<TaskQuestionnaireDTO>().Where(tq => taskIds.Contains(tq.TaskId)).ToList();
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

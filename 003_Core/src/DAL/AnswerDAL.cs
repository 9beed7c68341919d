/*
 * Stores and reads answer rows in the local SQLite database. Each method opens its own connection
 * on IO.DatabaseFilePath, runs one operation and disposes the connection, so the methods share no
 * state except the database file. SQLite errors are logged through Logging.SaveException, and the
 * method then returns false or null instead of throwing. Answers link to tasks through TaskId,
 * InstanceId and QuestionId. InsertBlankAnswers creates empty rows from the task's published
 * questions, and SkipByTaskIdAndOrdinalRange later rewrites those rows with Skipped set to 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using SQLite;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    /// <summary>Database access layer for answers</summary>
    public class AnswerDAL : BaseDAL
    {
        /// <summary>Saves an answer or if it exists, updates it's details</summary>
        /// <param name="answer">the answer</param>
        /// <returns>If it was successful or not</returns>
        public static bool InsertOrUpdate(AnswerDTO answer)
        {
            // Wraps the single answer in a list so that it goes through the same transaction and
            // error handling as a batch.
            List<AnswerDTO> temp = new List<AnswerDTO>();
            temp.Add(answer);

            return InsertOrUpdate(temp);
        }

        /// <summary>Saves a list of answers or if they exist, updates their details</summary>
        /// <param name="answers">the answers to save</param>
        /// <returns>If it was successful or not</returns>
        public static bool InsertOrUpdate(List<AnswerDTO> answers)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // The transaction makes the batch one unit: if any InsertOrReplace throws,
                    // Commit is never reached and none of the batch is committed. An empty list
                    // commits nothing and still returns true.
                    conn.BeginTransaction();
                    // A null list raises a NullReferenceException here, which is not a
                    // SQLiteException, so it reaches the caller instead of being logged.
                    answers.ForEach(a => conn.InsertOrReplace(a));
                    conn.Commit();
                }

                return true;
            }
            catch (SQLiteException ex)
            {
                // Only SQLiteException is caught; it is logged and reported to the caller as
                // false.
                Logging.SaveException(ex);
                return false;
            }
        }

        /// <summary>Deletes answers by task id</summary>
        /// <param name="taskId">id of the task to delete answers for</param>
        /// <returns>If delete was successful</returns>
        public static bool DeleteByTask(Int32 taskId)
        {
            // Wraps the id in an array so that single and multiple deletes share one query path.
            return DeleteByTask(new[] { taskId });
        }

        /// <summary>Deletes answers by task id</summary>
        /// <param name="taskIds">id of the tasks to delete answers for</param>
        /// <returns>If delete was successful</returns>
        public static bool DeleteByTask(IEnumerable<Int32> taskIds)
        {
            try
            {
                // Execute below gets no arguments, so the id list from IdListToParameterList has
                // to be written into the SQL text itself, inside IN (...).
                string sql = string.Format(@"DELETE
                                            FROM  Answer
                                            WHERE TaskId IN ({0})", IdListToParameterList(taskIds));

                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // One DELETE statement runs without an explicit transaction, because a single
                    // statement is applied whole or not at all.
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

        /// <summary>Deletes all answers</summary>
        /// <returns>If delete was successful</returns>
        public static bool DeleteAll()
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // Clears the whole table mapped to AnswerDTO, whatever the task.
                    conn.DeleteAll<AnswerDTO>();
                }

                return true;
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        /// <summary>Gets a specific answer</summary>
        /// <param name="taskId">Id of the task</param>
        /// <param name="questionId">Id of the question</param>
        /// <returns>The answer or null</returns>
        public static AnswerDTO FindByTaskAndQuestion(Int32 taskId, Int32 questionId)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // SingleOrDefault gives null when no row matches. It throws
                    // InvalidOperationException when more than one row matches, and that exception
                    // is not caught here. The result is read before the connection is disposed.
                    return conn.Table<AnswerDTO>().SingleOrDefault(a => a.TaskId == taskId
                                                               && a.QuestionId == questionId);
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        /// <summary>Gets the answers by task</summary>
        /// <param name="taskId">Id of the task</param>
        /// <returns>The answers</returns>
        public static List<AnswerDTO> FindByTaskId(Int32 taskId)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // ToList reads every row while the connection is still open. A lazy query
                    // returned from inside the using block would be enumerated after the
                    // connection had been disposed.
                    return conn.Table<AnswerDTO>().Where(a => a.TaskId == taskId).ToList();
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                // Returns null rather than an empty list, so callers can tell a database failure
                // apart from a task with no answers.
                return null;
            }
        }

        /// <summary>Inserts blank answers, if they exist an update has no effect</summary>
        /// <param name="taskId">Id of the task</param>
        /// <returns>If it was successful or not</returns>
        public static bool InsertBlankAnswers(Int32 taskId)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // Adds one blank row for every published question of every questionnaire
                    // instance on the task, matched on questionnaire and version. For example, two
                    // instances of a five-question version give 10 rows. INSERT OR IGNORE skips
                    // rows that clash with existing ones, so answers already given keep their
                    // values and repeat calls are harmless. A task with no questionnaires inserts
                    // nothing and still returns true.
                    conn.Execute(@" INSERT OR IGNORE
                                        INTO Answer (TaskId, 
                                                        InstanceId,
                                                        QuestionId,
                                                        Value,
                                                        Skipped,
                                                        Score,
                                                        Contribution)
                                        SELECT t.Id, 
                                                tq.InstanceId, 
                                                pq.QuestionId,
                                                '',
                                                0,
                                                0,
                                                0
                                        FROM  Task t
                                        INNER JOIN TaskQuestionnaire tq ON t.Id = tq.TaskId
                                        INNER JOIN PublishedQuestion pq ON tq.QuestionnaireId = pq.QuestionnaireId AND tq.Version = pq.Version
                                        WHERE t.Id = ?
                                        ORDER BY pq.Ordinal", taskId);
                }

                return true;
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        /// <summary>Gets the answers by job</summary>
        /// <param name="jobId">Id of the job</param>
        /// <returns>The answers</returns>
        public static List<AnswerDTO> FindByJobId(Int32 jobId)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // Collects answers for every task in the job. Only answers that belong to a
                    // published question of their instance's questionnaire version are returned.
                    // The rows are ordered by question ordinal across the whole job, so answers
                    // from different tasks are interleaved by ordinal, not grouped by task.
                    return conn.Query<AnswerDTO>(@"SELECT   a.TaskId, 
                                                a.InstanceId, 
                                                a.QuestionId,
                                                a.Value,
                                                a.Skipped,
                                                a.Score,
                                                a.Contribution
                                        FROM  Job j
                                        INNER JOIN Task t ON j.Id = t.JobId
                                        INNER JOIN TaskQuestionnaire tq ON t.Id = tq.TaskId
                                        INNER JOIN PublishedQuestion pq ON tq.QuestionnaireId = pq.QuestionnaireId AND tq.Version = pq.Version
                                        INNER JOIN Answer a ON tq.TaskId = a.TaskId AND tq.InstanceId = a.InstanceId AND pq.QuestionId = a.QuestionId
                                        WHERE j.Id = ?
                                        ORDER BY pq.Ordinal", jobId);
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                // Null signals a logged failure, which is different from the empty list returned
                // when the job has no answers.
                return null;
            }
        }

        /// <summary>Sets answer to skipped by task and ordinal range</summary>
        /// <param name="taskId">Id of the task</param>
        /// <param name="ordinalFrom">Start ordinal</param>
        /// <param name="ordinalTo">End ordinal</param>
        /// <returns>If it was successful or not</returns>
        public static bool SkipByTaskIdAndOrdinalRange(Int32 taskId, Int32 ordinalFrom, Int32 ordinalTo)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // Works as an update by re-inserting existing answer rows with Skipped set to
                    // 1 and every other column copied. INSERT OR REPLACE lets each new row take
                    // the place of the one it clashes with. BETWEEN includes both ends, so from 3
                    // to 5 marks ordinals 3, 4 and 5. When ordinalFrom is greater than ordinalTo
                    // nothing matches. Questions with no answer row are not touched, so
                    // InsertBlankAnswers must run first for them to be marked.
                    conn.Execute(@" INSERT OR REPLACE
                                        INTO Answer (TaskId, 
                                                    InstanceId,
                                                    QuestionId,
                                                    Value,
                                                    Skipped,
                                                    Score,
                                                    Contribution)
                                        SELECT  a.TaskId, 
                                                a.InstanceId, 
                                                a.QuestionId,
                                                a.Value,
                                                1,
                                                a.Score,
                                                a.Contribution
                                        FROM  Task t
                                        INNER JOIN TaskQuestionnaire tq ON t.Id = tq.TaskId
                                        INNER JOIN PublishedQuestion pq ON tq.QuestionnaireId = pq.QuestionnaireId AND tq.Version = pq.Version
                                        INNER JOIN Answer a ON tq.TaskId = a.TaskId AND tq.InstanceId = a.InstanceId AND pq.QuestionId = a.QuestionId
                                        WHERE t.Id = ?
                                        AND pq.Ordinal BETWEEN ? AND ?
                                        ORDER BY pq.Ordinal", taskId, ordinalFrom, ordinalTo);
                }

                // True only means no SQLiteException was raised; it is returned even when no rows
                // fell in the range.
                return true;
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }
    }
}

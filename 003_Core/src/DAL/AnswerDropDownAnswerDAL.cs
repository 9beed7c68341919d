using RalviNia.Pda.Sidekick.Common.TransferObjects;
using SQLite;
using System.Collections.Generic;
using System.Linq;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    /// <summary>
    /// Every method runs through ActionQuery, so a database error gives false or null instead of an
    /// exception, and the write methods are all-or-nothing.
    /// </summary>
    public class AnswerDropDownAnswerDAL : BaseDAL
    {
        /// <summary>
        /// Adds or updates a dropdown answer
        /// </summary>
        /// <param name="answer">AnswerDropDownAnswerDTO object</param>
        /// <returns>Bool updated answer succesfully</returns>
        public static bool InsertOrUpdate(AnswerDropDownAnswerDTO answer)
        {
            List<AnswerDropDownAnswerDTO> answers = new List<AnswerDropDownAnswerDTO>();
            answers.Add(answer);
            return InsertOrUpdate(answers);
        }


        /// <summary>
        /// Inserts or updates dropdown answers in local database
        /// </summary>
        /// <param name="answers">AnswerDropDownAnswerDTO objects</param>
        /// <returns>Bool updated answers succesfully</returns>
        public static bool InsertOrUpdate(List<AnswerDropDownAnswerDTO> answers)
        {
            return ActionQuery<bool>(() =>
            {
                // GetConnection returns the same connection on each call within this ActionQuery,
                // so this transaction covers every InsertOrReplace below. ActionQuery commits it
                // after the lambda returns, or rolls it all back on a SQLite error.
                GetConnection().BeginTransaction();
                // A null list throws NullReferenceException, which ActionQuery does not catch. An
                // empty list commits nothing and still returns true.
                answers.ForEach((a) =>
                {
                    // INSERT OR REPLACE replaces a row that clashes on a key or unique constraint
                    // instead of adding a second one.
                    GetConnection().InsertOrReplace(a);
                });

                return true;
            });
        }

        public static bool DeleteByTask(int taskId)
        {
            return DeleteByTask(new[] { taskId });
        }

        /// <summary>
        /// Deletes all answer dropdown answer objects by task ids
        /// </summary>
        /// <param name="taskIds">Task Ids</param>
        /// <returns>Bool delete successful</returns>
        public static bool DeleteByTask(IEnumerable<int> taskIds)
        {
            return ActionQuery<bool>(() =>
            {
                // All chunks run in this one transaction, so either every listed task's rows are
                // deleted or none are.
                GetConnection().BeginTransaction();
                ChunkDeletes(GetConnection(), @"DELETE
                                   FROM  AnswerDropDownAnswer
                                   WHERE TaskId IN ({0})", taskIds);

                return true;
            });
        }

        /// <summary>
        /// Deletes all answers in the answer dropdown answer table
        /// </summary>
        /// <returns>Bool delete table sucessful</returns>
        public static bool DeleteAll()
        {
            return ActionQuery<bool>(() =>
            {
                GetConnection().BeginTransaction();
                GetConnection().DeleteAll<AnswerDropDownAnswerDTO>();

                return true;
            });
        }

        /// <summary>
        /// Finds all answer dropdown answer objects by task and question
        /// </summary>
        /// <param name="taskId">int task id</param>
        /// <param name="questionId">int question id</param>
        /// <returns>List of AnswerDropDownAnswerDTO objects</returns>
        public static List<AnswerDropDownAnswerDTO> FindByTaskAndQuestion(int taskId, int questionId)
        {
            return ActionQuery<List<AnswerDropDownAnswerDTO>>(() =>
            {
                // The two Where calls are combined with AND in the generated SQL. No match gives
                // an empty list, and an error gives null.
                return GetConnection().Table<AnswerDropDownAnswerDTO>().Where(a => a.TaskId == taskId)
                                                                    .Where(a => a.QuestionId == questionId)
                                                                    .ToList();
            });
        }

        /// <summary>
        /// Finds all answer dropdown answer objects by task id
        /// </summary>
        /// <param name="taskId">int task id</param>
        /// <returns>List of AnswerDropDownAnswerDTO objects</returns>
        public static List<AnswerDropDownAnswerDTO> FindByTaskId(int taskId)
        {
            return ActionQuery<List<AnswerDropDownAnswerDTO>>(() =>
            {
                return GetConnection().Table<AnswerDropDownAnswerDTO>().Where(a => a.TaskId == taskId)
                                                                       .ToList();
            });
        }

        public static List<AnswerDropDownAnswerDTO> FindByJobId(int jobId)
        {
            return ActionQuery(() =>
            {
                // Only these four columns are read, so other properties of the returned objects
                // keep their defaults. The inner joins drop answers that lack an Answer row or a
                // published question in the task questionnaire's version. Rows come in question
                // order, and ties on Ordinal have no set order. jobId binds to the ?.
                return GetConnection().Query<AnswerDropDownAnswerDTO>(@"SELECT   adda.TaskId, 
                                            adda.InstanceId, 
                                            adda.QuestionId,
                                            adda.DropDownAnswerId
                                    FROM  Job j
                                    INNER JOIN Task t ON j.Id = t.JobId
                                    INNER JOIN TaskQuestionnaire tq ON t.Id = tq.TaskId
                                    INNER JOIN PublishedQuestion pq ON tq.QuestionnaireId = pq.QuestionnaireId AND tq.Version = pq.Version
                                    INNER JOIN Answer a ON tq.TaskId = a.TaskId AND tq.InstanceId = a.InstanceId AND pq.QuestionId = a.QuestionId
                                    INNER JOIN AnswerDropDownAnswer adda ON a.TaskId = adda.TaskId AND a.InstanceId = adda.InstanceId AND a.QuestionId = adda.QuestionId
                                    WHERE j.Id = ?
                                    ORDER BY pq.Ordinal", jobId).ToList();
            });
        }
    }
}

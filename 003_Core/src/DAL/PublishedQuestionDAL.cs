using RalviNia.Pda.Sidekick.Common.TransferObjects;
using SQLite;
using System.Collections.Generic;
using System.Linq;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    /// <summary>
    /// Works through BaseDAL's ActionQuery and GetConnection instead of opening a connection per
    /// call. QuestionnaireId plus Version selects one published questionnaire.
    /// </summary>
    public class PublishedQuestionDAL : BaseDAL
    {
        /// <summary>
        /// Adds or updates a published question
        /// </summary>
        /// <param name="publishedQuestion">PublishedQuestionDTO object</param>
        /// <returns>Bool updated question succesfully</returns>
        public static bool InsertOrUpdate(PublishedQuestionDTO publishedQuestion)
        {
            List<PublishedQuestionDTO> publishedQuestions = new List<PublishedQuestionDTO>();
            publishedQuestions.Add(publishedQuestion);
            return InsertOrUpdate(publishedQuestions);
        }


        /// <summary>
        /// Inserts or updates published questions in local database
        /// </summary>
        /// <param name="publishedQuestions">PublishedQuestionDTO objects</param>
        /// <returns>Bool updated questions succesfully</returns>
        public static bool InsertOrUpdate(List<PublishedQuestionDTO> publishedQuestions)
        {
            return ActionQuery<bool>(() =>
            {
                GetConnection().BeginTransaction();
                publishedQuestions.ForEach((pq) =>
                {
                    GetConnection().InsertOrReplace(pq);
                });

                return true;
            });
        }

        /// <summary>
        /// Deletes the questions of a questionnaire version in local database
        /// </summary>
        /// <param name="questionnaireId">Int questionnaireId record key</param>
        /// <param name="version">Int version record key</param>
        /// <returns>Bool delete successful</returns>
        public static bool Delete(int questionnaireId, int version)
        {
            return ActionQuery<bool>(() =>
            {
                // Removes every question of this one questionnaire version. Other versions of the
                // same questionnaire are kept.
                GetConnection().Execute(@" DELETE
                                    FROM PublishedQuestion
                                    WHERE QuestionnaireId = ?
                                    AND Version = ?", questionnaireId, version);

                return true;
            });
        }

        /// <summary>
        /// Deletes all questions in the question table
        /// </summary>
        /// <returns>Bool delete table sucessful</returns>
        public static bool DeleteAll()
        {
            return ActionQuery<bool>(() =>
            {
                GetConnection().BeginTransaction();
                GetConnection().DeleteAll<PublishedQuestionDTO>();

                return true;
            });
        }

        /// <summary>
        /// Finds a question by its PublishedQuestionDTO Id and task
        /// </summary>
        /// <param name="taskId">int task id</param>
        /// <param name="questionId">int question id</param>
        /// <returns>PublishedQuestionDTO object</returns>
        public static PublishedQuestionDTO FindByTaskAndQuestion(int taskId, int questionId)
        {
            return ActionQuery<PublishedQuestionDTO>(() =>
            {
                // TaskQuestionnaire is joined on both QuestionnaireId and Version, so only
                // questions from the version assigned to the task match. Single requires exactly
                // one row. An unknown task or question, or the same QuestionId in two of the
                // task's questionnaires, throws InvalidOperationException.
                return GetConnection().Query<PublishedQuestionDTO>(@"SELECT   pq.QuestionId, 
                                            pq.Version, 
                                            pq.QuestionnaireId,
                                            pq.Text,
                                            pq.StoreAreaId,
                                            pq.Ordinal,
                                            pq.AnswerTypeId,
                                            pq.DropDownTypeId,
                                            pq.SkipId,
                                            pq.SkipCondition,
											pq.MinValue,
											pq.MaxValue
                                    FROM  Task t
                                    INNER JOIN TaskQuestionnaire tq ON t.Id = tq.TaskId
                                    INNER JOIN PublishedQuestion pq ON tq.QuestionnaireId = pq.QuestionnaireId AND tq.Version = pq.Version
                                    WHERE t.Id = ?
                                    AND pq.QuestionId = ?
                                    ORDER BY pq.Ordinal", taskId, questionId).Single();
            });
        }

        /// <summary>
        /// Finds all questions by a task id
        /// </summary>
        /// <param name="taskId">Task ID</param>
        /// <returns>List of PublishedQuestionDTO objects</returns>
        public static List<PublishedQuestionDTO> FindByTaskId(int taskId)
        {
            return ActionQuery<List<PublishedQuestionDTO>>(() =>
            {
                // Only the listed columns are filled, and rows come back in ascending Ordinal. A
                // task with no TaskQuestionnaire row gives an empty list.
                return GetConnection().Query<PublishedQuestionDTO>(@"SELECT   pq.QuestionId, 
                                            pq.Version, 
                                            pq.QuestionnaireId,
                                            pq.Text,
                                            pq.StoreAreaId,
                                            pq.Ordinal,
                                            pq.AnswerTypeId,
                                            pq.DropDownTypeId,
                                            pq.SkipId,
                                            pq.SkipCondition,
											pq.MinValue,
											pq.MaxValue
                                    FROM  Task t
                                    INNER JOIN TaskQuestionnaire tq ON t.Id = tq.TaskId
                                    INNER JOIN PublishedQuestion pq ON tq.QuestionnaireId = pq.QuestionnaireId AND tq.Version = pq.Version
                                    WHERE t.Id = ?
                                    ORDER BY pq.Ordinal", taskId);
            });
        }

        /// <summary>
        /// Gets the last question in the published question table for a specific questionnaire and version
        /// </summary>
        /// <param name="questionnaireId">Int questionnaireId record key</param>
        /// <param name="version">Int version record key</param>
        /// <returns>PublishedQuestionDTO object</returns>
        public static PublishedQuestionDTO GetLastQuestion(int questionnaireId, int version)
        {
            return ActionQuery<PublishedQuestionDTO>(() =>
            {
                // LIMIT 1 caps the result at one row, so Single throws only when this version has
                // no questions.
                return GetConnection().Query<PublishedQuestionDTO>(@" SELECT *
                                    FROM PublishedQuestion
                                    WHERE QuestionnaireId = ?
                                    AND Version = ?
                                    ORDER BY Ordinal DESC
                                    LIMIT 1", questionnaireId, version).Single();
            });

        }

        /// <summary>
        /// Gets the first question in the published question table for a specific questionnaire and version
        /// </summary>
        /// <param name="questionnaireId">Int questionnaireId record key</param>
        /// <param name="version">Int version record key</param>
        /// <returns>PublishedQuestionDTO object</returns>
        public static PublishedQuestionDTO GetFirstQuestion(int questionnaireId, int version)
        {
            return ActionQuery<PublishedQuestionDTO>(() =>
            {
                // Same as GetLastQuestion with ascending order: it picks the lowest Ordinal and
                // throws only when the version is empty.
                return GetConnection().Query<PublishedQuestionDTO>(@" SELECT *
                                    FROM PublishedQuestion
                                    WHERE QuestionnaireId = ?
                                    AND Version = ?
                                    ORDER BY Ordinal ASC
                                    LIMIT 1", questionnaireId, version).Single();
            });
        }

        /// <summary>
        /// Finds a published question
        /// </summary>
        /// <param name="id">PublishedQuestionDTO id</param>
        /// <param name="version">Version id</param>
        /// <returns>PublishedQuestionDTO object</returns>
        public static PublishedQuestionDTO FindByIdVersion(int id, int version)
        {
            return ActionQuery<PublishedQuestionDTO>(() =>
            {
                // There is no QuestionnaireId filter. If two questionnaires publish the same
                // QuestionId under the same Version, Single throws.
                return GetConnection().Query<PublishedQuestionDTO>(@" SELECT * 
                                    FROM PublishedQuestion 
                                    WHERE QuestionId = ? 
                                    AND Version = ?", id, version).Single();

            });
        }

        /// <summary>
        /// Finds the last answered, not skipped question of a task at or below an ordinal
        /// </summary>
        /// <param name="taskId">The task id</param>
        /// <param name="ordinalTarget">The highest ordinal to consider</param>
        /// <returns>PublishedQuestionDTO object</returns>
        public static PublishedQuestionDTO FindByQuestionnaireAndUpperOrdinal(int taskId, int ordinalTarget)
        {
            return ActionQuery<PublishedQuestionDTO>(() =>
            {
                // The Answer join keeps only questions this task has an answer for, and Skipped =
                // 0 drops skipped ones. Example: answers at ordinals 1, 2 and 4, with 3 skipped,
                // and target 3 gives ordinal 2; target 0 gives null.
                return GetConnection().Query<PublishedQuestionDTO>(@"SELECT   pq.QuestionId, 
                                            pq.Version, 
                                            pq.QuestionnaireId,
                                            pq.Text,
                                            pq.StoreAreaId,
                                            pq.Ordinal,
                                            pq.AnswerTypeId,
                                            pq.DropDownTypeId,
                                            pq.SkipId,
                                            pq.SkipCondition,
											pq.MinValue,
											pq.MaxValue
                                    FROM    TaskQuestionnaire tq
                                    INNER JOIN PublishedQuestion pq ON tq.QuestionnaireId = pq.QuestionnaireId AND tq.Version = pq.Version
                                    INNER JOIN Answer a ON tq.TaskId = a.TaskId AND pq.QuestionId = a.QuestionId
                                    WHERE tq.TaskId = ?
                                    AND   pq.Ordinal <= ?
                                    AND   a.Skipped = 0
                                    ORDER BY pq.Ordinal DESC
                                    LIMIT 1",
                                    taskId,
                                    ordinalTarget).SingleOrDefault();
            });

        }

        /// <summary>
        /// Finds the first published question at or above an ordinal
        /// </summary>
        /// <param name="questionnaireId">The questionnaire id</param>
        /// <param name="version">The version id</param>
        /// <param name="ordinal">The lowest ordinal to consider</param>
        /// <returns>PublishedQuestionDTO object</returns>
        public static PublishedQuestionDTO FindByQuestionnaireIdVersionOrdinal(int questionnaireId, int version, int ordinal)
        {
            return ActionQuery<PublishedQuestionDTO>(() =>
            {
                // Returns the question at exactly this ordinal if it exists, otherwise the next
                // higher one. Example: with ordinals 1, 3 and 5, ordinal 4 gives 5 and ordinal 6
                // gives null.
                return GetConnection().Query<PublishedQuestionDTO>(@" SELECT *
                                    FROM PublishedQuestion
                                    WHERE QuestionnaireId = ?
                                    AND Version = ?
                                    AND Ordinal >= ?
                                    ORDER BY Ordinal ASC
                                    LIMIT 1", questionnaireId, version, ordinal).SingleOrDefault();
            });

        }
    }
}

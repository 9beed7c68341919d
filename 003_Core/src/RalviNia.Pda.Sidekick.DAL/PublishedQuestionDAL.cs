using System;
using System.Collections.Generic;
using System.Linq;
using RalviNia.Pda.Sidekick.Core.DAL;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using SQLite;
using RalviNia.Pda.Sidekick.Common;

namespace RalviNia.Pda.Sidekick.DAL
{
    /// <summary>
    /// Data access for published questions. Connections here use sqlite-net's default DateTime
    /// storage, not the explicit false used by UserNotificationDAL.
    /// </summary>
    public class PublishedQuestionDAL : BaseDAL
    {
        #region Write Methods
        public static bool InsertOrUpdate(PublishedQuestionDTO publishedQuestion)
        {
            List<PublishedQuestionDTO> list = new List<PublishedQuestionDTO>();
            list.Add(publishedQuestion);
            return InsertOrUpdate(list);
        }

        /// <summary>
        /// InsertOrReplace overwrites any row with the same primary key, so re-sending a question
        /// updates it in place. The whole list is written in one transaction.
        /// </summary>
        public static bool InsertOrUpdate(List<PublishedQuestionDTO> publishedQuestions)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(DatabaseFilePath))
                {
                    conn.BeginTransaction();

                    publishedQuestions.ForEach(pq =>
                    {
                        conn.InsertOrReplace(pq);
                    });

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

        /// <summary>
        /// Removes every question of one questionnaire version. Returns true even when nothing
        /// matched.
        /// </summary>
        public static bool Delete(int questionnaireId, int version)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(DatabaseFilePath))
                {
                    conn.Execute(@"DELETE
                                       FROM PublishedQuestion
                                       WHERE QuestionnaireId = ?
                                       AND Version = ?", questionnaireId, version);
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
        /// CAREFUL!!! This will DELETE all Published Questions from the database
        /// </summary>
        public static bool DeleteAll()
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(DatabaseFilePath))
                {
                    conn.DeleteAll<PublishedQuestionDTO>();
                }

                return true;
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }
        #endregion

        #region Read Methods

        /// <summary>
        /// This method retrieves the PublishedQuestions for the specified task.  If the task does not have PublishedQuestions
        /// then it returns an empty list
        /// </summary>
        public static List<PublishedQuestionDTO> FindByTaskId(int taskId)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(DatabaseFilePath))
                {
                    // The joins return only the questionnaire version recorded for the task in
                    // TaskQuestionnaire. Id is not in the column list, so it keeps its default
                    // value in the returned objects.
                    List<PublishedQuestionDTO> publishedQuestions =
                        conn.Query<PublishedQuestionDTO>(
                          @"SELECT   pq.QuestionId, 
                                                pq.Version, 
                                                pq.QuestionnaireId,
                                                pq.Text,
                                                pq.StoreAreaId,
                                                pq.Ordinal,
                                                pq.AnswerTypeId,
                                                pq.DropDownTypeId,
                                                pq.SkipId,
                                                pq.SkipCondition
                                        FROM  Task t
                                        INNER JOIN TaskQuestionnaire tq ON t.Id = tq.TaskId
                                        INNER JOIN PublishedQuestion pq ON tq.QuestionnaireId = pq.QuestionnaireId AND tq.Version = pq.Version
                                        WHERE t.Id = ?
                                        ORDER BY pq.Ordinal", taskId);
                    return publishedQuestions;
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }



        /// <summary>
        /// This method retrieves the PublishedQuestions for the specified task and ordinal range.  If the task does not have PublishedQuestions
        /// then it returns an empty list
        /// </summary>
        public static List<PublishedQuestionDTO> FindByTaskIdAndOrdinalRange(int taskId, int ordinalFrom, int ordinalTo)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(DatabaseFilePath))
                {
                    // BETWEEN includes both ends: a range of 3 to 5 returns ordinals 3, 4 and 5.
                    // If ordinalFrom is greater than ordinalTo, the result is empty.
                    List<PublishedQuestionDTO> publishedQuestions =
                        conn.Query<PublishedQuestionDTO>(
                          @"SELECT   pq.QuestionId, 
                                                pq.Version, 
                                                pq.QuestionnaireId,
                                                pq.Text,
                                                pq.StoreAreaId,
                                                pq.Ordinal,
                                                pq.AnswerTypeId,
                                                pq.DropDownTypeId,
                                                pq.SkipId,
                                                pq.SkipCondition
                                        FROM  Task t
                                        INNER JOIN TaskQuestionnaire tq ON t.Id = tq.TaskId
                                        INNER JOIN PublishedQuestion pq ON tq.QuestionnaireId = pq.QuestionnaireId AND tq.Version = pq.Version
                                        WHERE t.Id = ?
                                        AND pq.Ordinal BETWEEN ? AND ?
                                        ORDER BY pq.Ordinal", taskId, ordinalFrom, ordinalTo);
                    return publishedQuestions;
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        /// <summary>
        /// This method retrieves the last published questions for the questionnaire with the highest
        /// ordinal in the PublishedQuestion table with the specified quesionnaire id and version.  
        /// </summary>
        /// <remarks>Note that this may NOT be a question on the task (if the task is paused and questionnaire updated) but
        /// it is the highest ordinal for the questionnaire (which effectively is the final  question in the questionnaire)</remarks>
        public static PublishedQuestionDTO GetLastQuestion(int questionnaireId, int version)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(DatabaseFilePath))
                {
                    // Returns null when the questionnaire version has no questions, as well as on
                    // a database error.
                    return
                        conn.Table<PublishedQuestionDTO>()
                            .Where(pq => pq.QuestionnaireId == questionnaireId)
                            .Where(pq => pq.Version == version)
                            .OrderByDescending(pq => pq.Ordinal)
                            .FirstOrDefault();
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        /// <summary>
        /// This method retrieves the first published questions for the questionnaire with the lowest
        /// ordinal in the PublishedQuestion table with the specified quesionnaire id and version.  
        /// </summary>
        public static PublishedQuestionDTO GetFirstQuestion(int questionnaireId, int version)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(DatabaseFilePath))
                {
                    // Returns null when the questionnaire version has no questions, as well as on
                    // a database error.
                    return
                        conn.Table<PublishedQuestionDTO>()
                            .Where(pq => pq.QuestionnaireId == questionnaireId)
                            .Where(pq => pq.Version == version)
                            .OrderBy(pq => pq.Ordinal)
                            .FirstOrDefault();
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        /// <summary>
        /// This method finds the PublishedQuestionnaire with the given id and version.  The id to find is a combination
        /// of the questionnaire id and the question id.
        /// </summary>
        /// <param name="id">The ID to find</param>
        /// <returns>A new PublishedQuestionnaire or null if not found</returns>
        public static PublishedQuestionDTO FindByIdVersion(int id, int version)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(DatabaseFilePath))
                {
					// Matches on both Id and Version, since the same Id can appear under more than
					// one version.
					return conn.Table<PublishedQuestionDTO>().SingleOrDefault(pq => pq.Id == id && pq.Version == version);
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        /// <summary>
        /// This method will return the question where the ordinal is less than or equal to
        /// the gived ordinal.  This will be either the question itself, or the last Published question
        /// that was not skipped.  If the question and all previous questions were skipped then null is returned.
        /// </summary>
        /// <param name="taskId">The id of the Task</param>
        /// <param name="ordinalTarget">The question ordinal of the 'target' question</param>
        public static PublishedQuestionDTO FindByQuestionnaireAndUpperOrdinal(int taskId, int ordinalTarget)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(DatabaseFilePath))
                {
                    // Only questions with an Answer row for this task and Skipped = 0 qualify;
                    // unanswered questions are excluded just like skipped ones. For example, take
                    // ordinals 1 to 5 with target 4, where 1 and 2 were answered, 3 was skipped
                    // and 4 has no Answer row: the result is ordinal 2. LIMIT 1 ensures
                    // SingleOrDefault never sees more than one row.
                    return
                        conn.Query<PublishedQuestionDTO>(
                            @"SELECT   pq.QuestionId, 
                                                pq.Version, 
                                                pq.QuestionnaireId,
                                                pq.Text,
                                                pq.StoreAreaId,
                                                pq.Ordinal,
                                                pq.AnswerTypeId,
                                                pq.DropDownTypeId,
                                                pq.SkipId,
                                                pq.SkipCondition
                                        FROM    TaskQuestionnaire tq
                                        INNER JOIN PublishedQuestion pq ON tq.QuestionnaireId = pq.QuestionnaireId AND tq.Version = pq.Version
                                        INNER JOIN Answer a ON tq.TaskId = a.TaskId AND pq.QuestionId = a.QuestionId
                                        WHERE tq.TaskId = ?
                                        AND   pq.Ordinal <= ?
                                        AND   a.Skipped = 0
                                        ORDER BY pq.Ordinal DESC
                                        LIMIT 1",
                            taskId,
                            ordinalTarget
                        ).SingleOrDefault();
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        /// <summary>
        /// This method gets the question with the given ordinal or, failing that, the next higher ordinal
        /// </summary>
        /// <remarks>This should be used when a here has Ordinal "If" is used in the Skip Condition</remarks>
        public static PublishedQuestionDTO FindByQuestionnaireIdVersionOrdinal(int questionnaireId, int version, int ordinal)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(DatabaseFilePath))
                {
                    // Take(1) keeps SingleOrDefault from throwing when several ordinals qualify.
                    // With ordinals 2, 5 and 7, ordinal 3 gives 5, ordinal 5 gives 5, and ordinal
                    // 8 gives null.
                    PublishedQuestionDTO nextOrSameQuestion = conn.Table<PublishedQuestionDTO>()
                        .Where(pq => pq.QuestionnaireId == questionnaireId)
                        .Where(pq => pq.Version == version)
                        .Where(pq => pq.Ordinal >= ordinal)
                        .OrderBy(pq => pq.Ordinal).Take(1).SingleOrDefault();

                    return nextOrSameQuestion;
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }


        #endregion


    }
}

/*
 * Business rules for the questionnaires of a task, sitting over a set of DAL classes that hold the
 * stored data. Most methods pass straight through to a DAL. The rest decide the colour shown for a
 * question and walk the questions by ordinal and skip rules to find the first unanswered one or
 * the next one to show. They also check an answer against its answer type, mark jumped-over
 * questions as skipped, and encode multi-selection answers as comma-separated 0/1 flags. The state
 * they share lives in the store: answer rows per task and question, and the task questionnaire's
 * LastAnsweredQuestionId, which GetNextQuestion only moves forward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.DAL;
using RalviNia.Pda.Sidekick.Core.BL.Enums;

namespace RalviNia.Pda.Sidekick.Core.BL
{
    public class QuestionnaireBL
    {
        /// <summary>
        /// FindAnswersByTypeId puts this text on the blank entry it can add, and IsAnswerValid
        /// rejects a DropDown answer equal to it, so both rely on the same value.
        /// </summary>
        public const string EmptyDropdownText = "Please select...";

        /// <summary>
        /// Decides what colour to display in the green, amber or red buttons on
        /// the questionnaire view.
        /// </summary>
        public static ServiceLevelResult CurrentServiceLevel(QuestionListDTO question)
        {
            // The checks run in a fixed order and the first match wins, so an answered question is
            // green even if it is also the last answered one.
            if (!string.IsNullOrEmpty(question.Answer))
            {
                return ServiceLevelResult.Green; // answered >> display green button
            }

            // A question whose id equals the task's last answered marker, and which has no answer,
            // is shown amber.
            if (question.LastAnsweredQuestionId.HasValue
                && question.LastAnsweredQuestionId == question.QuestionId)
            {
                return ServiceLevelResult.Amber; // unanswered, last answered >> display amber
            }

            // Any unanswered question placed after the marker is red; for example, with the marker
            // at ordinal 4, an unanswered question at ordinal 6 gives Red.
            if (question.LastAnsweredQuestionOrdinal.HasValue
                && question.LastAnsweredQuestionOrdinal < question.Ordinal)
            {
                
                return ServiceLevelResult.Red; // unanswered, not last answered but appears after it
            }

            // Only an explicit Skipped value of false reaches Red here; a null or true Skipped
            // value falls through to NotApplicable.
            if (question.Skipped.HasValue
                && !question.Skipped.Value)
            {
                return ServiceLevelResult.Red; // unanswered, never answered or displayed before
            }

            // For example, a question before the marker with Skipped set to true ends here.
            return ServiceLevelResult.NotApplicable;
        }

        public static List<PublishedQuestionnaireDTO> GetAll()
        {
            return PublishedQuestionnaireDAL.GetQuestionnaires();
        }

        /// <summary>
        /// Fetches all Questionnaire FK to Global Task Id.
        /// </summary>
        public static List<KeyValuePair<int, int>> RequiredQuestionnaires()
        {
            return TaskQuestionnaireDAL.RequiredQuestionnaires();
        }

        public static bool InsertOrUpdate(PublishedQuestionnaireDTO questionnaire)
        {
            return PublishedQuestionnaireDAL.InsertOrUpdate(questionnaire);
        }

        public static bool InsertOrUpdate(List<PublishedQuestionDTO> questions)
        {
            return PublishedQuestionDAL.InsertOrUpdate(questions);
        }

        public static bool InsertOrUpdate(List<DropDownTypeDTO> dropDownTypes)
        {
            return DropDownTypeDAL.InsertOrUpdate(dropDownTypes);
        }

        public static bool InsertOrUpdate(List<DropDownAnswerDTO> dropDownAnswers)
        {
            return DropDownAnswerDAL.InsertOrUpdate(dropDownAnswers);
        }

        /// <summary>
        /// Inserts or updates the specified store areas.
        /// </summary>
        /// <param name="storeAreas">The store areas.</param>
        public static bool InsertOrUpdate(List<StoreAreaDTO> storeAreas)
        {
            return StoreAreaDAL.InsertOrUpdate(storeAreas);
        }

        public static bool InsertOrUpdate(List<QuestionPrePopulationDTO> prePopulation)
        {
            return QuestionPrePopulationDAL.InsertOrUpdate(prePopulation);
        }

        /// <summary>
        /// Follows the route a user would take through the questionnaire, obeying skip rules, and
        /// returns the first question reached that has no usable answer. It returns null when every
        /// reached question is answered. IsQuestionnaireComplete depends on that null.
        /// </summary>
        public static PublishedQuestionDTO FindFirstUnansweredQuestion(int taskId)
        {
            List<PublishedQuestionDTO> questions = PublishedQuestionDAL.FindByTaskId(taskId);
            // Answers are keyed by QuestionId, so ToDictionary throws if the task has two answer
            // rows for the same question.
            Dictionary<int, AnswerDTO> answers = AnswerDAL.FindByTaskId(taskId).ToDictionary(a => a.QuestionId, a => a);

            // Moving forward takes the first question in list order with a greater ordinal, so the
            // walk only visits each question in turn if FindByTaskId returns the questions in
            // ascending ordinal order.
            PublishedQuestionDTO currentQuestion = questions.FirstOrDefault();
            while (currentQuestion != null)
            {
                // Counts as unanswered: no answer row, a row flagged Skipped, or an empty value.
                // Questions jumped over by a skip are never visited, so their Skipped flags do not
                // stop the walk.
                if (!answers.ContainsKey(currentQuestion.Id)
                    || answers[currentQuestion.Id].Skipped
                    || string.IsNullOrEmpty(answers[currentQuestion.Id].Value))
                {
                    return currentQuestion;
                }

                // A question with no skip target always continues to the next ordinal.
                if (currentQuestion.SkipId == null)
                {
                    currentQuestion = questions.FirstOrDefault(q => q.Ordinal > currentQuestion.Ordinal);
                    continue;
                }

                // A skip target with no condition is an unconditional jump; Single throws if the
                // target id is not among the task's questions.
                if (currentQuestion.SkipCondition == null)
                {
                    currentQuestion = questions.Single(q => q.Id == currentQuestion.SkipId);
                    continue;
                }

                // Indexing is safe here because the check above returned for any question without
                // an answer row.
                AnswerDTO skippedAnswer = answers[currentQuestion.Id];

                // Skip conditions only apply to Boolean questions; any other type carries on to
                // the next ordinal whatever its SkipCondition holds.
                if (currentQuestion.AnswerTypeId != (int) AnswerType.Boolean)
                {
                    currentQuestion = questions.FirstOrDefault(q => q.Ordinal > currentQuestion.Ordinal);
                    continue;
                }

                // Only "1" counts as true. For example, with SkipCondition true, an answer of "1"
                // jumps to SkipId, while "0" goes to the next ordinal.
                bool isTrue = skippedAnswer.Value == "1";
                if (currentQuestion.SkipCondition != isTrue)
                {
                    currentQuestion = questions.FirstOrDefault(q => q.Ordinal > currentQuestion.Ordinal);
                    continue;
                }

                currentQuestion = questions.Single(q => q.Id == currentQuestion.SkipId);
            }

            return null;
        }

        public static bool CreateAnswers(int taskId)
        {
            return AnswerDAL.InsertBlankAnswers(taskId);
        }

        /// <summary>
        /// Fetches a list of all the possible answers of the predetermined type e.g.: Store Type.
        /// The obtained data is sorted by the DropDownAnswerDTO's ID
        /// </summary>
        public static List<DropDownAnswerDTO> FindAnswersByTypeId(int dropDownTypeId, bool includeBlank)
        {
            // The blank entry has Id -1, so sorting by Id keeps it ahead of every answer whose Id
            // is above -1.
            List<DropDownAnswerDTO> answers = DropDownAnswerDAL.FindByTypeId(dropDownTypeId);
            if (includeBlank)
            {
                answers.Insert(0, new DropDownAnswerDTO()
                                       {
                                           DropDownTypeId = -1,
                                           Id = -1,
                                           Text = EmptyDropdownText
                                       });
            }
            return answers.OrderBy(dda => dda.Id).ToList();
        }

        /// <summary>
        /// Fetches a list of all the possible answers of the predetermined type e.g.: Store Type.
        /// The obtained data is sorted by the DropDownAnswerDTO's ID
        /// </summary>
        public static List<DropDownAnswerDTO> FindAnswersByTypeId(int dropDownTypeId)
        {
            return FindAnswersByTypeId(dropDownTypeId, false);
        }

        public static TaskQuestionnaireDTO FindInstanceByTaskId(int taskId)
        {
            List<int> taskIds = new List<int>();
            taskIds.Add(taskId);
            // SingleOrDefault throws if the DAL returns more than one record for the one task id.
            return FindInstanceByTaskId(taskIds)?.SingleOrDefault();
        }

        public static List<TaskQuestionnaireDTO> FindInstanceByTaskId(List<int> taskIds)
        {
            return TaskQuestionnaireDAL.FindByTaskId(taskIds);
        }

        public static int FindInstanceIdByTaskId(int taskId)
        {
            // The InstanceId is read straight from the DAL result, so a task questionnaire record
            // must exist for the task.
            return TaskQuestionnaireDAL.FindByTaskId(taskId).InstanceId;
        }

        public static bool IsQuestionnaireComplete(int taskId)
        {
            return FindFirstUnansweredQuestion(taskId) == null;
        }

        public static bool Insert(AnswerDTO answer)
        {
            // A null DropDownAnswerIds leaves the task's drop-down rows as they are, while an
            // empty list removes this question's rows.
            if (answer.DropDownAnswerIds != null)
            {
                // The task's drop down answers are written again, with this question's in place of those it had
                var dropDownAnswers = AnswerDropDownAnswerDAL.FindByTaskId(answer.TaskId).Where(a => a.QuestionId != answer.QuestionId)
                    .Concat(answer.DropDownAnswerIds.Select(id => new AnswerDropDownAnswerDTO { TaskId = answer.TaskId, InstanceId = answer.InstanceId, QuestionId = answer.QuestionId, DropDownAnswerId = id }))
                    .ToList();
                // All of the task's drop-down rows are deleted and then the rebuilt list is
                // written. If either step fails, the method returns false before the answer row
                // itself is saved.
                if (!AnswerDropDownAnswerDAL.DeleteByTask(answer.TaskId) || !AnswerDropDownAnswerDAL.InsertOrUpdate(dropDownAnswers))
                {
                    return false;
                }
            }

            return AnswerDAL.InsertOrUpdate(answer);
        }

        public static bool IsAnswerValid(PublishedQuestionDTO question, string answerValue)
        {
            // Any answer type not listed below is invalid.
            switch (question.AnswerTypeId)
            {
                case (int)AnswerType.String:
                case (int)AnswerType.Barcode:
                case (int)AnswerType.Date:
                case (int)AnswerType.Time:
                case (int)AnswerType.Location:
                    // Whitespace-only text is rejected because the value is trimmed before the
                    // check.
                    return !string.IsNullOrEmpty(answerValue.Trim());

                case (int)AnswerType.Integer:
                    return Platform.IsNumeric(answerValue);

                case (int)AnswerType.Boolean:
                    // Booleans are stored as "1" or "0", the same form that
                    // FindFirstUnansweredQuestion and GetNextQuestion compare with "1".
                    return (answerValue == "1" || answerValue == "0");

                case (int)AnswerType.DropDown:
                    return (!string.IsNullOrEmpty(answerValue) && answerValue != EmptyDropdownText);

                case (int)AnswerType.Selection:
                    // A Selection answer is the EncodeValues form, with one 0/1 flag per possible
                    // answer of the question's drop-down type.
                    if (string.IsNullOrEmpty(answerValue) || question.DropDownTypeId == null)
                    {
                        return false;
                    }
                    // A value without a comma is only accepted as a single "0" or "1", the form
                    // produced when the type has exactly one possible answer.
                    if (!answerValue.Contains(",") && answerValue != "0" && answerValue != "1")
                    {
                        return false;
                    }
                    int answered = answerValue.Split(',').Count();
                    var possibilities = FindAnswersByTypeId(question.DropDownTypeId.Value);
                    // Only the number of flags is compared. For example, with three possible
                    // answers "1,0,1" is valid and "1,0" is not.
                    return (answered == possibilities.Count);
            }

            return false;
        }

        /// <summary>
        /// Works out which question follows the given answer, writes Skipped to the questions a
        /// skip jumps over, and advances the task's LastAnsweredQuestionId. Storage failures throw
        /// ApplicationException rather than returning false.
        /// </summary>
        public static PublishedQuestionDTO GetNextQuestion(AnswerDTO answer)
        {
            TaskQuestionnaireDTO taskQuestionnaire = TaskQuestionnaireDAL.FindByTaskId(answer.TaskId);
            PublishedQuestionDTO currentQuestion = PublishedQuestionDAL.FindByIdVersion(answer.QuestionId, taskQuestionnaire.Version);

            PublishedQuestionDTO nextQuestion;
            if (currentQuestion.SkipId == null)
            {
                // The next question is looked up by exact ordinal plus one, so this path expects
                // consecutive ordinals within a questionnaire version.
                nextQuestion = PublishedQuestionDAL.FindByQuestionnaireIdVersionOrdinal(taskQuestionnaire.QuestionnaireId, taskQuestionnaire.Version, currentQuestion.Ordinal + 1);
            }
            else
            {
                if (currentQuestion.SkipCondition == null)
                {
                    nextQuestion = PublishedQuestionDAL.FindByIdVersion((int)currentQuestion.SkipId, currentQuestion.Version);
                    // Everything strictly between the current question and the target is marked
                    // skipped. For example, jumping from ordinal 3 to ordinal 7 covers ordinals 4
                    // to 6.
                    if (!SkipQuestions(answer.TaskId, currentQuestion.Ordinal + 1, nextQuestion.Ordinal - 1))
                    {
                        throw new ApplicationException("Could not save skipped answers.");
                    }
                }
                else
                {
                    // As in FindFirstUnansweredQuestion, only "1" is true. A matching condition
                    // takes the jump, and otherwise the next ordinal is used.
                    bool isTrue = answer.Value == "1";
                    if (currentQuestion.SkipCondition == isTrue)
                    {
                        nextQuestion = PublishedQuestionDAL.FindByIdVersion((int)currentQuestion.SkipId, currentQuestion.Version);
                        if (!SkipQuestions(answer.TaskId, currentQuestion.Ordinal + 1, nextQuestion.Ordinal - 1))
                        {
                            throw new ApplicationException("Could not save skipped answers.");
                        }
                    }
                    else
                    {
                        nextQuestion = PublishedQuestionDAL.FindByQuestionnaireIdVersionOrdinal(taskQuestionnaire.QuestionnaireId, taskQuestionnaire.Version, currentQuestion.Ordinal + 1);
                    }
                }
            }

            // if next question has been found, see if we need to update questionnaire
            if (nextQuestion != null)
            {
                // there would be no question for last question thus no need to update
                var lastAnsweredQuestion = taskQuestionnaire.LastAnsweredQuestionId == null
                                                       ? null
                                                       : PublishedQuestionDAL.FindByIdVersion(
                                                                               (int)taskQuestionnaire.LastAnsweredQuestionId,
                                                                               taskQuestionnaire.Version);

                // The marker only moves forward. For example, with the marker at ordinal 5, going
                // back and answering ordinal 2 to reach ordinal 3 leaves it at 5.
                if (lastAnsweredQuestion == null
                    || nextQuestion.Ordinal > lastAnsweredQuestion.Ordinal)
                {
                    // update last answered question
                    taskQuestionnaire.LastAnsweredQuestionId = nextQuestion.Id;
                    if (!TaskQuestionnaireDAL.InsertOrUpdate(taskQuestionnaire))
                    {
                        throw new ApplicationException("could not update instance id.");
                    }
                }
            }

            return nextQuestion;
        }

        /// <summary>
        /// Builds one flag per possible answer in Id order and then trims the trailing comma. For
        /// example, possible Ids 10, 20 and 30 with {30, 10} selected give "1,0,1". A type with no
        /// possible answers gives an empty string.
        /// </summary>
        public static string EncodeValues(int dropDownTypeId, ICollection<int> selectedIds)
        {
            List<DropDownAnswerDTO> possibleValues = FindAnswersByTypeId(dropDownTypeId).OrderBy(dda => dda.Id).ToList();
            StringBuilder valueBuilder = new StringBuilder();
            foreach (DropDownAnswerDTO dropDownAnswer in possibleValues)
            {
                valueBuilder.Append(selectedIds.Contains(dropDownAnswer.Id) ? "1," : "0,");
            }
            return valueBuilder.ToString().Trim(new []{','});
        }

        public static List<int> DecodeValues(int dropDownTypeId, string answer)
        {
            // The flags are positional, so decoding must use the same Id ordering as EncodeValues.
            // Adding or removing possible answers after encoding shifts which Id each flag refers
            // to.
            List<DropDownAnswerDTO> possibleValues = FindAnswersByTypeId(dropDownTypeId).OrderBy(dda => dda.Id).ToList();

            string[] answers = answer.Split(',');

            // Missing trailing flags count as unchecked and extra flags are ignored. For example,
            // "1,0,1" over Ids 10, 20 and 30 gives [10, 30].
            return possibleValues.Select((dda, i) => new { DropDownAnswer = dda, Checked = i < answers.Length && answers[i] == "1" })
                                 .Where(dda => dda.Checked)
                                 .Select(dda => dda.DropDownAnswer.Id)
                                 .ToList();
        }

        private static bool SkipQuestions(int taskId, int ordinalFrom, int ordinalTo)
        {
            return AnswerDAL.SkipByTaskIdAndOrdinalRange(taskId, ordinalFrom, ordinalTo);
        }

        public static PublishedQuestionDTO FindQuestionById(int questionId, int version)
        {
            return PublishedQuestionDAL.FindByIdVersion(questionId, version);
        }

        public static PublishedQuestionDTO GetPreviousQuestion(int taskId, PublishedQuestionDTO currentQuestion)
        {
            // Looks up the question whose ordinal is at most one below the current question's.
            return PublishedQuestionDAL.FindByQuestionnaireAndUpperOrdinal(taskId, currentQuestion.Ordinal - 1);
        }

        public static PublishedQuestionDTO GetFirstQuestion(int questionnaireId, int versionId)
        {
            return PublishedQuestionDAL.GetFirstQuestion(questionnaireId, versionId);
        }

        public static PublishedQuestionDTO GetLastQuestion(int questionnaireId, int versionId)
        {
            return PublishedQuestionDAL.GetLastQuestion(questionnaireId, versionId);
        }

        /// <summary>
        /// Returns the stored answer with its drop-down ids attached, or null when there is no
        /// answer row.
        /// </summary>
        public static AnswerDTO FindAnswerByTaskAndQuestion(int taskId, int questionId)
        {
            AnswerDTO result = AnswerDAL.FindByTaskAndQuestion(taskId, questionId);
            if (result == null)
            {
                return null;
            }
            result.DropDownAnswerIds = AnswerDropDownAnswerDAL.FindByTaskAndQuestion(taskId, questionId).Select(a => a.DropDownAnswerId).ToList();
            if (!String.IsNullOrEmpty(result.Value))
            {
                return result;
            }
            // An empty stored value is filled from the pre-population answer, if one exists. This
            // only changes the returned object; nothing is saved here.
            QuestionPrePopulationDTO prePopulation = FindPrePopulationByTaskAndQuestion(taskId, questionId);
            if (prePopulation != null)
            {
                result.Value = prePopulation.Answer;
            }
            return result;
        }

        public static QuestionPrePopulationDTO FindPrePopulationByTaskAndQuestion(int taskId, int questionId)
        {
            return QuestionPrePopulationDAL.FindByTaskAndQuestion(taskId, questionId);
        }

        public static List<AnswerDTO> FindAnswerByJob(int jobId)
        {
            return AnswerDAL.FindByJobId(jobId);
        }

        /// <summary>
        /// Finds the name of a store area by ID,
        /// </summary>
        /// <param name="id">The id.</param>
        public static StoreAreaDTO FindStoreAreaById(int id)
        {
            return StoreAreaDAL.FindById(id);
        }

        public static List<QuestionListDTO> FindQuestionInformationByTaskId(int taskId)
        {
            return ViewDAL.FindQuestionListByTaskId(taskId);
        }

        public static List<PublishedQuestionDTO> FindQuestionsByTaskId(int taskId)
        {
            return PublishedQuestionDAL.FindByTaskId(taskId);
        }

        /// <summary>
        /// Deletes questionnaires, drop down types and store areas that are no longer in use,
        /// together with the questions of those questionnaires and the answers of those drop down types.
        /// </summary>
        public static bool DeleteUnusedQuestionnaires()
        {
            // Dependent rows are deleted before their parents: questions before their
            // questionnaire version, and answers before their drop-down type. The first failure
            // returns false, and earlier deletions are not undone.
            try
            {
                var unusedQuestionnaires = PublishedQuestionnaireDAL.FindUnusedQuestionanires();
                if (unusedQuestionnaires != null)
                {
                    foreach (var questionnaire in unusedQuestionnaires)
                    {
                        // delete questions of the questionnaire version
                        if (!PublishedQuestionDAL.Delete(questionnaire.Id, questionnaire.Version))
                        {
                            return false;
                        }
                        // delete the questionnaire version itself
                        if (!PublishedQuestionnaireDAL.Delete(questionnaire.Id, questionnaire.Version))
                        {
                            return false;
                        }
                    }
                }

                var unusedDropDownTypes = DropDownTypeDAL.FindUnusedDropDownTypes();
                if (unusedDropDownTypes != null)
                {
                    foreach (var unusedDropDownType in unusedDropDownTypes)
                    {
                        // delete the answers of the drop down type
                        if (!DropDownAnswerDAL.DeleteByDropDownTypeId(unusedDropDownType.Id))
                        {
                            return false;
                        }
                        // delete the drop down type header row
                        if (!DropDownTypeDAL.Delete(unusedDropDownType.Id))
                        {
                            return false;
                        }
                    }
                }

                var unusedStoreAreas = StoreAreaDAL.FindUnusedStoreAreas();
                if (unusedStoreAreas != null)
                {
                    // All stops at the first failed delete, so store areas after it are left in
                    // place.
                    if (!unusedStoreAreas.All(storeArea => StoreAreaDAL.Delete(storeArea.Id)))
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// See Question table for types, these correspond.
        /// </summary>
        public enum AnswerType
        {
            /// <summary>
            /// IsAnswerValid and the question walks compare AnswerTypeId against these casts, so
            /// each number must match the stored type id.
            /// </summary>
            String = 1,
            Integer = 2,
            Boolean = 3,
            DropDown = 4,
            Selection = 5,
            Barcode = 6,
            Location = 7,
            Date = 8,
            Time = 9
        }
    }
}

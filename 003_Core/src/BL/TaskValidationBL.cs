/*
 * Checks a task submitted from the handheld before it is accepted, returning a
 * TaskValidationStatus and filling an out message that stays empty on success. ValidateTask first
 * reads the Actioned flag: a task not actioned only needs engineer comments, while an actioned
 * task is sent by its TypeId to one type-specific helper. The helpers deserialise XmlFromPda into
 * a per-type data object and look up stored stock, files, questions or abort codes through TaskBL,
 * ClientBL, QuestionnaireBL and AbortCodeDAL. Each helper stops at its first failing check, so
 * only one problem is reported per call, and the repair helper finishes by running the stock
 * rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL.Common;
using RalviNia.Pda.Sidekick.Core.BL.Enums;

namespace RalviNia.Pda.Sidekick.Core.BL
{
    /// <summary>
    /// Holds no state, so every result depends only on the given task and on what the lookups
    /// return at call time.
    /// </summary>
    static class TaskValidationBL
    {
        #region public methods

        internal static TaskValidationStatus ValidateTask(TaskDTO task, out String errorMessage)
        {
            // The out parameter must be assigned on every path, and callers get an empty message
            // whenever the status is Success.
            errorMessage = String.Empty;

            // Actioned is nullable, so a null value is rejected before Value is read below.
            if (!task.Actioned.HasValue)
            {
                errorMessage = "Actioned state is not as expected; it should always have a value.";
                return TaskValidationStatus.InvalidActionedState;
            }

            // A task that was not actioned skips all type-specific checks; only a non-blank
            // comment is needed. Trim makes a whitespace-only comment such as "   " count as
            // empty, which gives AbortTaskCommentsNeeded.
            if (!task.Actioned.Value)
            {
                if (String.IsNullOrEmpty(task.EngineerComments.Trim()))
                {
                    errorMessage = "When aborting a task comments must be supplied.";
                    return TaskValidationStatus.AbortTaskCommentsNeeded;
                }
                return TaskValidationStatus.Success;
            }

            // TypeId is a plain int, so each case casts the TaskBL.TaskType member to compare with
            // it.
            switch (task.TypeId)
            {
                case (int)TaskBL.TaskType.JobAbort:
                    return ValidateAbortJob(task, out errorMessage);
                case (int)TaskBL.TaskType.TakePhotos:
                    return ValidatePhotoTask(task, out errorMessage);
                // These six types share one rule set, which checks the task's stock lines only.
                case (int)TaskBL.TaskType.Installation:
                case (int)TaskBL.TaskType.Maintenance:
                case (int)TaskBL.TaskType.Uplift:       
                case (int)TaskBL.TaskType.DeliverItems:
                case (int)TaskBL.TaskType.Refurbishment:   
                case (int)TaskBL.TaskType.Branding:       
                    return ValidateTaskStock(task, out errorMessage);
                case (int)TaskBL.TaskType.Repair:
                    return ValidateRepairTask(task, out errorMessage);
                case (int)TaskBL.TaskType.PatSurvey:
                    return ValidatePatSurvey(task, out errorMessage);
                case (int)TaskBL.TaskType.PatTest:
                    return ValidatePatTest(task, out errorMessage);
                case (int)TaskBL.TaskType.Signature:
                    return ValidateSignatureTask(task, out errorMessage);
                case (int)TaskBL.TaskType.Questionnaire:
                    return ValidateQuestionnaireTask(task, out errorMessage);
                // Any type id not listed above ends here, with no further checks.
                default:
                    errorMessage = "Still in development!!!";
                    return TaskValidationStatus.UnexpectedTaskType;
            }        
        }

        #endregion

        #region private helpers

        /// <summary>
        /// Checks run in this order: XML present, XML parses, name non-blank, role non-blank, then
        /// a stored signature file exists. The first failure decides the status.
        /// </summary>
        private static TaskValidationStatus ValidateSignatureTask(TaskDTO task, out String errorMessage)
        {
            errorMessage = String.Empty;
            if (String.IsNullOrEmpty(task.XmlFromPda))
            {
                errorMessage = "You must supply signature information - no xml.";
                return TaskValidationStatus.NoSignatureInformation;
            }

            SignatureData legacyData = RalviNia.Pda.Sidekick.Common.Serialisation.Deserialize<SignatureData>(task.XmlFromPda);

            if (legacyData == null)
            {
                errorMessage = "You must supply signature information - no info.";
                return TaskValidationStatus.NoSignatureInformation;
            }

            // Trim means a name made only of spaces fails, the same as an empty one.
            if (String.IsNullOrEmpty(legacyData.Name.Trim()))
            {
                errorMessage = "You must supply a name for the signature.";
                return TaskValidationStatus.NoSignatureName;
            }

            if (String.IsNullOrEmpty(legacyData.Role.Trim()))
            {
                errorMessage = "You must supply a role for the signature.";
                return TaskValidationStatus.NoSignatureRole;
            }

            // The captured signature is stored as a task file of type Signature rather than inside
            // the XML, so the name and role alone do not pass without it.
            if (TaskBL.TaskFileCount(task.Id, (int)TaskBL.TaskFileType.Signature) == 0)
            {
                errorMessage = "You must supply a signature for this task.";
                return TaskValidationStatus.NoSignatureCapture;
            }

            return TaskValidationStatus.Success;
        }

        /// <summary>
        /// The repair-type check applies only when the task's client has repair types configured.
        /// With an empty list the method goes straight to the stock rules.
        /// </summary>
        private static TaskValidationStatus ValidateRepairTask(TaskDTO task, out String errorMessage)
        {
            ClientDTO client = ClientBL.FindByTaskId(task.Id);
            List<RepairTypeDTO> repairTypes = ClientBL.FindRepairTypesByClientId(client.Id, false);
            if (repairTypes.Any())
            {
                if (String.IsNullOrEmpty(task.XmlFromPda))
                {
                    errorMessage = "You must supply a repair task type - no xml.";
                    return TaskValidationStatus.NoValidAnswer;
                }

                RepairTypeData legacyData = RalviNia.Pda.Sidekick.Common.Serialisation.Deserialize<RepairTypeData>(task.XmlFromPda);

                if (legacyData == null)
                {
                    errorMessage = "You must supply a repair task type - no info.";
                    return TaskValidationStatus.NoValidAnswer;
                }

                // All returns true when the submitted id matches none of the client's types. For
                // example, with types {3, 5}, id 4 fails and id 5 passes.
                if (repairTypes.All(rt => rt.Id != legacyData.RepairTypeId))
                {
                    errorMessage = "You must supply a repair task type - please select selected.";
                    return TaskValidationStatus.NoValidAnswer;
                }
            }

            // Even a valid repair type must also pass the stock rules, and errorMessage is
            // assigned inside that call.
            return ValidateTaskStock(task, out errorMessage);
        }

        /// <summary>
        /// A PAT survey passes as soon as the XML is present and parses to a non-null object; none
        /// of its fields are inspected.
        /// </summary>
        private static TaskValidationStatus ValidatePatSurvey(TaskDTO task, out String errorMessage)
        {
            errorMessage = String.Empty;
            if (String.IsNullOrEmpty(task.XmlFromPda))
            {
                errorMessage = "You must supply confirmation of whether or not a PAT survey is required - no xml.";
                return TaskValidationStatus.NoValidAnswer;
            }

            PatSurveyData legacyData = RalviNia.Pda.Sidekick.Common.Serialisation.Deserialize<PatSurveyData>(task.XmlFromPda);

            if (legacyData == null)
            {
                errorMessage = "You must supply confirmation of whether or not a PAT survey is required - no info.";
                return TaskValidationStatus.NoValidAnswer;
            }

            return TaskValidationStatus.Success;
        }

        private static TaskValidationStatus ValidatePatTest(TaskDTO task, out String errorMessage)
        {
            errorMessage = String.Empty;
            if (String.IsNullOrEmpty(task.XmlFromPda))
            {
                errorMessage = "You must supply the PAT test results - no xml.";
                return TaskValidationStatus.NoValidAnswer;
            }

            PatTestData legacyData = RalviNia.Pda.Sidekick.Common.Serialisation.Deserialize<PatTestData>(task.XmlFromPda);

            if (legacyData == null)
            {
                errorMessage = "You must supply the PAT test results - no info.";
                return TaskValidationStatus.NoValidAnswer;
            }

            // The rules below read the converted PatTestResults, not the raw deserialised data.
            PatTestResults results = new PatTestResults();
            results.PopulateFromLegacy(legacyData);

            if (String.IsNullOrEmpty(results.UnitCode))
            {
                errorMessage = "You must supply a unit code";
                return TaskValidationStatus.NoUnitCode;
            }

            // The pre-step requirement decides which further checks, if any, apply.
            switch (results.PreStepRequirement)
            {
                // These four outcomes are accepted with no further data.
                case PatTestResults.Requirements.Hardwired:
                case PatTestResults.Requirements.TestPostponed:
                case PatTestResults.Requirements.TesterUnavilable:
                case PatTestResults.Requirements.NoPaperWork:
                    return TaskValidationStatus.Success;
                // An earlier test is accepted only if its expiry date is known and more than four
                // months away.
                case PatTestResults.Requirements.AlreadyTested:
                    if (!results.ExpiryDate.HasValue)
                    {
                        errorMessage = "Expiry date is required.";
                        return TaskValidationStatus.ExpiryDateRequired;
                    }
                    // The comparison is inclusive, so an expiry exactly four months from today
                    // fails as too close, and one a day later passes.
                    if (results.PreStepRequirement == PatTestResults.Requirements.AlreadyTested && results.ExpiryDate.Value <= DateTime.Today.AddMonths(4))
                    {
                        errorMessage = "The expiry date is too close. Please continue with the test.";
                        return TaskValidationStatus.ExpiryDateTooClose;
                    }
                    return TaskValidationStatus.Success;
                case PatTestResults.Requirements.OtherWithComment:
                    // As with aborted tasks, Trim makes whitespace-only comments count as missing.
                    if (String.IsNullOrEmpty(task.EngineerComments.Trim()))
                    {
                        errorMessage = "Comments are required.";
                        return TaskValidationStatus.CommentsRequired;
                    }
                    return TaskValidationStatus.Success;
                case PatTestResults.Requirements.Continue:
                    // When issues were recorded, a comment is needed only if one of them is the
                    // "other" issue, and the paperwork must be complete.
                    if (results.AnyIssues)
                    {
                        if (results.OtherCommentIssue && String.IsNullOrEmpty(task.EngineerComments))
                        {
                            errorMessage = "Comments are required.";
                            return TaskValidationStatus.CommentsRequired;
                        }

                        if (!results.PaperworkCompleted)
                        {
                            errorMessage = "Paperwork must be completed";
                            return TaskValidationStatus.PaperworkRequired;
                        }
                        return TaskValidationStatus.Success;
                    }
                    else
                    {
                        // With no issues, every result must be answered before the paperwork is
                        // checked.
                        if (!results.AllResultsAnswered)
                        {
                            errorMessage = "Please ensure all results are answered.";
                            return TaskValidationStatus.UnansweredResults;
                        }

                        if (!results.PaperworkCompleted)
                        {
                            errorMessage = "Paperwork must be completed";
                            return TaskValidationStatus.PaperworkRequired;
                        }
                        return TaskValidationStatus.Success;
                    }
                // A requirement value not handled above is rejected rather than accepted.
                default:
                    errorMessage = "Unknown pre step";
                    return TaskValidationStatus.NoValidAnswer;
            }
        }

        /// <summary>
        /// Applies two rules to every stock line of the task, which are loaded fresh from TaskBL.
        /// An empty stock list passes both rules.
        /// </summary>
        private static TaskValidationStatus ValidateTaskStock(TaskDTO task, out String errorMessage)
        {
            errorMessage = String.Empty;

            List<TaskStockDTO> taskStock = TaskBL.FindTaskStockByTaskId(task.Id);

            // A null installed quantity means the line was never actioned; zero is a valid answer
            // and passes this rule.
            if (taskStock.Any(ts => !ts.QuantityInstalled.HasValue))
            {
                errorMessage = "Every stock item needs to have a quantity installed against it, even if its zero.";
                return TaskValidationStatus.UnactionedStockItem;
            }

            // Absolute values are compared, so the sign is ignored: requested -2 with 2 installed
            // matches, and requested 5 with 3 installed does not. Lines with zero requested never
            // require a comment. A single mismatching line is enough to demand a non-blank
            // comment.
            if (taskStock.Any(ts => ts.QuantityInstalled.HasValue && (Math.Abs(ts.QuantityRequested) != Math.Abs(ts.QuantityInstalled.Value) && ts.QuantityRequested != 0)) 
                && String.IsNullOrEmpty(task.EngineerComments.Trim()))
            {
                errorMessage = "As the quantity requested does not match the actual quantity, please provide a comment as to why.";
                return TaskValidationStatus.CommentsRequired;
            }
            
            return TaskValidationStatus.Success;
        }

        private static TaskValidationStatus ValidateQuestionnaireTask(TaskDTO task, out String errorMessage)
        {
            errorMessage = String.Empty;

            // Finding the first unanswered question is left to QuestionnaireBL, and its Ordinal is
            // put in the message so the engineer knows where to resume.
            PublishedQuestionDTO unansweredQuestion = QuestionnaireBL.FindFirstUnansweredQuestion(task.Id);
            if (unansweredQuestion != null)
            {
                errorMessage = String.Format("Not all questions have been answered - {0} is the first unanswered question.", unansweredQuestion.Ordinal);
                return TaskValidationStatus.UnansweredQuestions;
            }

            return TaskValidationStatus.Success;
        }

        private static TaskValidationStatus ValidatePhotoTask(TaskDTO task, out String errorMessage)
        {
            errorMessage = String.Empty;

            // At least one stored file of type Image is required; files of other types do not
            // count.
            if (TaskBL.TaskFileCount(task.Id, (int)TaskBL.TaskFileType.Image) == 0)
            {
                errorMessage = "You must take at least one photo for a photo task.";
                return TaskValidationStatus.PhotoRequired;
            }

            return TaskValidationStatus.Success;
        }

        /// <summary>
        /// Validates an actioned job-abort task. It needs a reason code in the XML, at least one
        /// photo, and a comment when the code's name starts with "other".
        /// </summary>
        private static TaskValidationStatus ValidateAbortJob(TaskDTO task, out String errorMessage)
        {
            errorMessage = String.Empty;
            // A job-abort task flagged as aborted itself is rejected before anything else is
            // checked.
            if (task.Aborted)
            {
                errorMessage = "This task type cannot be aborted.";
                return TaskValidationStatus.CantAbortTaskType;
            }

            // The XML-presence and photo checks come before the XML is parsed. A task with no
            // photo is therefore reported as PhotoRequired even if its XML would not parse.
            if (String.IsNullOrEmpty(task.XmlFromPda))
            {
                errorMessage = "You must supply a reason for aborting the job - no xml.";
                return TaskValidationStatus.AbortReasonRequired;
            }

            if (TaskBL.TaskFileCount(task.Id, (int)TaskBL.TaskFileType.Image) == 0)
            {
                errorMessage = "You must take at least one photo when aborting a task.";
                return TaskValidationStatus.PhotoRequired;
            }

            AbortCodeInfo abortCode = RalviNia.Pda.Sidekick.Common.Serialisation.Deserialize<AbortCodeInfo>(task.XmlFromPda);

            if (abortCode == null)
            {
                errorMessage = "You must supply a reason for aborting the job - no info.";
                return TaskValidationStatus.AbortReasonRequired;
            }

            // The deserialised code id must exist in the stored abort codes, and an unknown id is
            // treated like a missing reason.
            AbortCodeDTO abortCodeDTO = Core.DAL.AbortCodeDAL.FindById(abortCode.Id);
            if (abortCodeDTO == null)
            {
                errorMessage = "You must supply a reason for aborting the job - no abort code.";
                return TaskValidationStatus.AbortReasonRequired;
            }

            // The prefix test is case-insensitive through ToLower, so a code named "Other - no
            // access" requires a non-blank comment, while any other code name does not.
            if (abortCodeDTO.Name.ToLower().StartsWith("other") && String.IsNullOrEmpty(task.EngineerComments.Trim()))
            {
                errorMessage = "The above code selected required further - please enter the required details.";
                return TaskValidationStatus.AbortTaskCommentsNeeded;
            }

            return TaskValidationStatus.Success;
        } 
        #endregion
    }
}

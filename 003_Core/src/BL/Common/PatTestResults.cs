/*
 * Extends the XML-stored PAT test data with two checks and two ways to fill it: from a PatTest
 * database row, or from an existing PatTestData. Both fills copy the same thirteen properties, so
 * either source leaves the object in the same shape. The checks read only copied flags and
 * results, so they can run right after either fill.
 */
using RalviNia.Pda.Sidekick.Common.TransferObjects;

namespace RalviNia.Pda.Sidekick.Core.BL.Common
{
    /// <summary>
    /// The results of a PAT test: the step before the test, the four test results, the power issues and the paperwork.
    /// </summary>
    public class PatTestResults : PatTestData
    {
        /// <summary>
        /// The step before the test, in the order of TaskBL.GetPatRequirementReasons.
        /// </summary>
        public enum Requirements
        {
            /// <summary>
            /// Members are numbered 0 to 7 in this order and the DTO's int PreStepRequirement holds
            /// that number, so inserting or reordering members changes how stored rows read.
            /// </summary>
            None,
            Continue,
            Hardwired,
            AlreadyTested,
            TestPostponed,
            TesterUnavilable,
            NoPaperWork,
            OtherWithComment
        }

        /// <summary>
        /// True when at least one of the five issue flags is set; results and paperwork are not
        /// looked at.
        /// </summary>
        public bool AnyIssues
        {
            get { return SocketNoAccessIssue || SocketFailedIssue || PowerNoAccessIssue || CantRemoveHeaderIssue || OtherCommentIssue; }
        }

        /// <summary>
        /// HasValue, not the value, is tested, so a false result counts as answered; a single null
        /// among the four makes this false.
        /// </summary>
        public bool AllResultsAnswered
        {
            get { return VisualResult.HasValue && EarthResult.HasValue && BreakResult.HasValue && FlashResult.HasValue; }
        }

        /// <summary>
        /// Declaring the DTO constructor removes the implicit parameterless one, so this keeps new
        /// PatTestResults() possible.
        /// </summary>
        public PatTestResults()
        {
        }

        /// <summary>
        /// The DTO's TaskId is not copied; a null patTest throws NullReferenceException on the
        /// first assignment.
        /// </summary>
        public PatTestResults(PatTestDTO patTest)
        {
            UnitCode = patTest.UnitCode;
            // A plain cast: an int outside 0 to 7 does not throw but yields an unnamed
            // Requirements value.
            PreStepRequirement = (Requirements)patTest.PreStepRequirement;
            ExpiryDate = patTest.ExpiryDate;
            VisualResult = patTest.VisualResult;
            EarthResult = patTest.EarthResult;
            BreakResult = patTest.BreakResult;
            FlashResult = patTest.FlashResult;
            SocketNoAccessIssue = patTest.SocketNoAccessIssue;
            SocketFailedIssue = patTest.SocketFailedIssue;
            PowerNoAccessIssue = patTest.PowerNoAccessIssue;
            CantRemoveHeaderIssue = patTest.CantRemoveHeaderIssue;
            OtherCommentIssue = patTest.OtherCommentIssue;
            PaperworkCompleted = patTest.PaperworkCompleted;
        }

        /// <summary>
        /// Overwrites every PatTestData property with the value from data, one by one.
        /// </summary>
        public void PopulateFromLegacy(PatTestData data)
        {
            UnitCode = data.UnitCode;
            PreStepRequirement = data.PreStepRequirement;
            ExpiryDate = data.ExpiryDate;
            VisualResult = data.VisualResult;
            EarthResult = data.EarthResult;
            BreakResult = data.BreakResult;
            FlashResult = data.FlashResult;
            SocketNoAccessIssue = data.SocketNoAccessIssue;
            SocketFailedIssue = data.SocketFailedIssue;
            PowerNoAccessIssue = data.PowerNoAccessIssue;
            CantRemoveHeaderIssue = data.CantRemoveHeaderIssue;
            OtherCommentIssue = data.OtherCommentIssue;
            PaperworkCompleted = data.PaperworkCompleted;
        }
    }
}

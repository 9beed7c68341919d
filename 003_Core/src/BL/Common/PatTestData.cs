/*
 * Plain settable properties only, the shape XmlSerializer writes as elements and reads back;
 * PatTestResults inherits them and adds its checks.
 */
using System;

namespace RalviNia.Pda.Sidekick.Core.BL.Common
{
    /// <summary>
    /// PAT test task data, kept as XML in the task's XmlFromPda.
    /// </summary>
    public class PatTestData
    {
        public string UnitCode { get; set; }
        /// <summary>
        /// XmlSerializer writes this as the enum member's name, not its number.
        /// </summary>
        public PatTestResults.Requirements PreStepRequirement { get; set; }
        public DateTime? ExpiryDate { get; set; }
        /// <summary>
        /// A null result means unanswered, as PatTestResults.AllResultsAnswered tests HasValue.
        /// </summary>
        public bool? VisualResult { get; set; }
        public bool? EarthResult { get; set; }
        public bool? BreakResult { get; set; }
        public bool? FlashResult { get; set; }
        public bool SocketNoAccessIssue { get; set; }
        public bool SocketFailedIssue { get; set; }
        public bool PowerNoAccessIssue { get; set; }
        public bool CantRemoveHeaderIssue { get; set; }
        public bool OtherCommentIssue { get; set; }
        public bool PaperworkCompleted { get; set; }
    }
}

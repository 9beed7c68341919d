/*
 * Row of the PatTest table holding a PAT test's answers keyed by TaskId; its fields match
 * PatTestData so PatTestResults can copy them across.
 */
using System;
using SQLite;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("PatTest")]
	public class PatTestDTO
	{
		public int TaskId { get; set; }
		public string UnitCode { get; set; }
		public bool PaperworkCompleted { get; set; }
		/// <summary>
		/// A null result means not yet answered, since PatTestResults.AllResultsAnswered tests
		/// HasValue on all four.
		/// </summary>
		public bool? VisualResult { get; set; }
		public bool? EarthResult { get; set; }
		public bool? BreakResult { get; set; }
		public bool? FlashResult { get; set; }
		/// <summary>
		/// Stored as an int; PatTestResults casts it to its Requirements enum, where 0 is None.
		/// </summary>
		public int PreStepRequirement { get; set; }
		public DateTime? ExpiryDate { get; set; }
		public bool SocketNoAccessIssue { get; set; }
		public bool SocketFailedIssue { get; set; }
		public bool PowerNoAccessIssue { get; set; }
		public bool CantRemoveHeaderIssue { get; set; }
		public bool OtherCommentIssue { get; set; }
	}
}

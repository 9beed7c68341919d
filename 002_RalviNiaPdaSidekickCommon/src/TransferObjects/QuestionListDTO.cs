/*
 * Unmapped row joining a published question with its answer state for a task: the answer, skip
 * flag, score, contribution, status and the last answered question's id and ordinal.
 */
namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	public class QuestionListDTO
	{
		public int QuestionId { get; set; }
		public int Version { get; set; }
		public int QuestionnaireId { get; set; }
		/// <summary>
		/// Question carries the question's text, which PublishedQuestionDTO keeps as Text.
		/// </summary>
		public string Question { get; set; }
		public int? StoreAreaId { get; set; }
		public int Ordinal { get; set; }
		public int AnswerTypeId { get; set; }
		public int? DropDownTypeId { get; set; }
		public int? SkipId { get; set; }
		public bool? SkipCondition { get; set; }
		public string Answer { get; set; }
		public bool? Skipped { get; set; }
		public int? Score { get; set; }
		public int? Contribution { get; set; }
		public string Status { get; set; }
		public int TaskId { get; set; }
		public int? LastAnsweredQuestionId { get; set; }
		public int? LastAnsweredQuestionOrdinal { get; set; }
	}
}

/*
 * Row of the PublishedQuestion table; each question belongs to a questionnaire version, has an
 * ordinal and answer type, and may carry a skip id and condition.
 */
using SQLite;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("PublishedQuestion")]
	public class PublishedQuestionDTO
	{
		/// <summary>
		/// Id is stored in the column QuestionId.
		/// </summary>
		[Column("QuestionId")]
		public int Id { get; set; }
		public int Version { get; set; }
		public int QuestionnaireId { get; set; }
		public string Text { get; set; }
		public int? StoreAreaId { get; set; }
		public int Ordinal { get; set; }
		public int AnswerTypeId { get; set; }
		public int? DropDownTypeId { get; set; }
		public int? SkipId { get; set; }
		public bool? SkipCondition { get; set; }
	}
}

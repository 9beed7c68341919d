/*
 * Link row that holds one selected drop-down answer id for the answer identified by task, instance
 * and question.
 */
using SQLite;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("AnswerDropDownAnswer")]
	public class AnswerDropDownAnswerDTO
	{
		public int TaskId { get; set; }
		public int InstanceId { get; set; }
		public int QuestionId { get; set; }
		public int DropDownAnswerId { get; set; }
	}
}

/*
 * Row of the TaskQuestionnaire table linking a task to a questionnaire instance and version, with
 * the last answered question if any.
 */
using SQLite;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("TaskQuestionnaire")]
	public class TaskQuestionnaireDTO
	{
		public int TaskId { get; set; }
		public int InstanceId { get; set; }
		public int QuestionnaireId { get; set; }
		public int Version { get; set; }
		public int? LastAnsweredQuestionId { get; set; }
	}
}

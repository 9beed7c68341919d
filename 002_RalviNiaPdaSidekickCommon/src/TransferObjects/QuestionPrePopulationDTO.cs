/*
 * Row of the QuestionPrePopulation table: a stored answer for one question of an instance.
 */
using SQLite;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("QuestionPrePopulation")]
	public class QuestionPrePopulationDTO
	{
		/// <summary>
		/// Mapped to the column InstanceId.
		/// </summary>
		[Column("InstanceId")]
		public int QuestionnaireInstanceId { get; set; }
		public int QuestionId { get; set; }
		public string Answer { get; set; }
	}
}

/*
 * Row of the PublishedQuestionnaire table: an id, a version number and a name.
 */
using SQLite;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("PublishedQuestionnaire")]
	public class PublishedQuestionnaireDTO
	{
		public int Id { get; set; }
		public int Version { get; set; }
		public string Name { get; set; }
	}
}

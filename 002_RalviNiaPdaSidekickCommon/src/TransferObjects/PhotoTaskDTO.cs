/*
 * Row of the PhotoTask table: per task, a tag pattern with an example and a minimum photo count.
 */
using SQLite;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("PhotoTask")]
	public class PhotoTaskDTO
	{
		public int TaskId { get; set; }
		public string TagRegex { get; set; }
		public string TagExample { get; set; }
		public int MinimumPhotoCount { get; set; }
	}
}

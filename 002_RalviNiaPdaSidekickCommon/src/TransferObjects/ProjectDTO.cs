/*
 * Row of the Project table holding per-project settings: the minimum comment length, photo width
 * and height, project manager contact and a job start prompt.
 */
using SQLite;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("Project")]
	public class ProjectDTO
	{
		public int Id { get; set; }
		public string Code { get; set; }
		public int ClientId { get; set; }
		public int MinimumCommentLength { get; set; }
		public int PhotoWidth { get; set; }
		public int PhotoHeight { get; set; }
		public string ProjectManager { get; set; }
		public string ProjectManagerPhoneNumber { get; set; }
		public string JobStartPrompt { get; set; }
	}
}

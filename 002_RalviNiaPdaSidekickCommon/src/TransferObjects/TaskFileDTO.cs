/*
 * Row of the TaskFile table describing one file attached to a task, with its names, local path,
 * size, dimensions, optional bytes and an Uploaded flag.
 */
using SQLite;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("TaskFile")]
	public class TaskFileDTO
	{
		/// <summary>
		/// The database assigns Id on insert, so a new row holds 0 until inserted.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }
		public int TaskId { get; set; }
		public int TaskFileTypeId { get; set; }
		public int TaskFileCreationTypeId { get; set; }
		public int? QuestionId { get; set; }
		public string EngineerComments { get; set; }
		public string FileName { get; set; }
		public string ServerFileName { get; set; }
		public string LocalPath { get; set; }
		public int ByteCount { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public byte[] File { get; set; }
		public bool Uploaded { get; set; }
	}
}

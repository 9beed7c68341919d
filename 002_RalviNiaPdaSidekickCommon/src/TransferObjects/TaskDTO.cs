/*
 * Row of the Task table for one task of a job.
 */
using System;
using SQLite;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("Task")]
	public class TaskDTO
	{
		public int Id { get; set; }
		public int JobId { get; set; }
		public int TypeId { get; set; }
		public int Ordinal { get; set; }
		public string Instructions { get; set; }
		public string EngineerComments { get; set; }
		public string XmlFromPda { get; set; }
		public bool PhotoTaken { get; set; }
		/// <summary>
		/// Tri-state: true makes Completed true, false makes Aborted true, and null leaves both
		/// false.
		/// </summary>
		public bool? Actioned { get; set; }
		public DateTime? Started { get; set; }
		public DateTime? Finished { get; set; }

		/// <summary>
		/// These get-only properties have no setter, so sqlite-net does not map them to columns.
		/// </summary>
		public bool Completed { get { return Actioned == true; } }
		public bool Aborted { get { return Actioned == false; } }
	}
}

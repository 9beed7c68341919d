/*
 * Row of the Timing table: a user's timing entry with type, start, end and moment times, a
 * description and an Uploaded flag.
 */
using System;
using SQLite;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("Timing")]
	public class TimingDTO
	{
		public int UserId { get; set; }
		public int TypeId { get; set; }
		public DateTime StartTime { get; set; }
		public DateTime EndTime { get; set; }
		public DateTime Moment { get; set; }
		public string Description { get; set; }
		public bool Uploaded { get; set; }
	}
}

/*
 * Flat row describing one job for a list, with the ids of its type, status, service level, outlet,
 * project and client beside the outlet, project and client names and two flags.
 */
using System;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	public class JobListDTO
	{
		public int JobId { get; set; }
		public int AssignedToUserId { get; set; }
		/// <summary>
		/// RequiredDate and ScheduledDate are not nullable, so an unset date reads as
		/// DateTime.MinValue.
		/// </summary>
		public DateTime RequiredDate { get; set; }
		public DateTime ScheduledDate { get; set; }
		public int JobTypeId { get; set; }
		public int JobStatusId { get; set; }
		public int JobServiceLevelId { get; set; }
		public int OutletId { get; set; }
		public string OutletName { get; set; }
		public string OutletPostcode { get; set; }
		public int ProjectId { get; set; }
		public string ProjectCode { get; set; }
		public int ClientId { get; set; }
		public string ClientName { get; set; }
		public bool HasInstructions { get; set; }
		public bool HasPatTest { get; set; }
	}
}

/*
 * Job row keyed by Id that carries no JSON name mappings, only SQLite table and column attributes.
 */
using System;
using SQLite;
using Newtonsoft.Json;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
    [Table("Job")]
	public class JobDTO
    {
		[PrimaryKey]
		public int Id { get; set; }
		public int AssignedToUserId { get; set; }
		public int OutletId { get; set; }

        /// <summary>
        /// Stored in the ClientJobNumber column; ServiceLevelTypeId below maps to ServiceLevelId in
        /// the same way.
        /// </summary>
        [Column("ClientJobNumber")]
        public string Reference { get; set; }

        public int TypeId { get; set; }
        public int StatusId { get; set; }
        public DateTime RequiredDate { get; set; }
        public DateTime ScheduledDate { get; set; }
		public string Instructions { get; set; }
		public string EngineerComments { get; set; }

        [Column("ServiceLevelId")]
        public int ServiceLevelTypeId { get; set; }
        public int ProjectId { get; set; }
		/// <summary>
		/// Nullable, like AbortCodeId and EstimatedMinutes, so these stay null until set.
		/// </summary>
		public DateTime? CompletedDate { get; set; }
        public int? AbortCodeId { get; set; }
        public int? EstimatedMinutes { get; set; }
    }
}

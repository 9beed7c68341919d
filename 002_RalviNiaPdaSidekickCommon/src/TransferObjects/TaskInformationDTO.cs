/*
 * Unmapped task row for display that adds computed views over its stored fields: the type name,
 * completion state and whether the task is suspended.
 */
using System;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	public class TaskInformationDTO
	{
		/// <summary>
		/// Indexed by TypeId; index 0 is empty, so the 19 named types sit at indices 1 to 19.
		/// </summary>
		private static readonly string[] TypeNames = { string.Empty, "Maintenance", "PAT Test", "Refurbishment", "Installation", "Repair", "Take Photos", "PAT Survey", "Deliver Items", "Signature", "Branding", "Store Development", "Questionnaire", "Uplift", "Job Abort", "MiniCool", "Merchandising", "Equipment Survey", "Teletrack Questionnaire", "Order" };

		public int TaskId { get; set; }
		public int JobId { get; set; }
		public int TypeId { get; set; }
		public string Instructions { get; set; }
		public bool PhotoTaken { get; set; }
		public int Ordinal { get; set; }
		public bool? Actioned { get; set; }
		public DateTime? Started { get; set; }
		public DateTime? Finished { get; set; }
		public string EngineerComments { get; set; }
		public string AdditionalInformation { get; set; }
		public int PhotoCount { get; set; }

		public int Id { get { return TaskId; } }
		/// <summary>
		/// Only 1 to 19 index the table: TypeId 2 gives "PAT Test", while 0, negatives and 20 or
		/// more give an empty string.
		/// </summary>
		public string Type { get { return TypeId > 0 && TypeId < TypeNames.Length ? TypeNames[TypeId] : string.Empty; } }
		public bool Completed { get { return Actioned == true; } }
		public bool Aborted { get { return Actioned == false; } }
		/// <summary>
		/// A task that has Started but whose Actioned is still null counts as suspended; one never
		/// started does not.
		/// </summary>
		public bool Suspended { get { return Started.HasValue && !Actioned.HasValue; } }
	}
}

/*
 * Row of the TaskStock table: stock requested for a task, an optional installed count and a
 * locally created flag.
 */
using SQLite;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("TaskStock")]
	public class TaskStockDTO
	{
		public int TaskId { get; set; }
		public int StockId { get; set; }
		public int QuantityRequested { get; set; }
		public int? QuantityInstalled { get; set; }
		public bool CreatedLocally { get; set; }
	}
}

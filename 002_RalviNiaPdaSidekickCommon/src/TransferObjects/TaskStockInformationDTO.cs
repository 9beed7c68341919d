/*
 * Unmapped task stock row joined with stock details for display.
 */
namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	public class TaskStockInformationDTO
	{
		public int TaskId { get; set; }
		public int StockId { get; set; }
		public string StockCode { get; set; }
		public string StockDescription { get; set; }
		public int? StockCategoryId { get; set; }
		public bool IsKit { get; set; }
		public int ClientId { get; set; }
		public int QuantityRequested { get; set; }
		public int? QuantityInstalled { get; set; }
		public bool CreatedLocally { get; set; }

		/// <summary>
		/// Copies only the five fields TaskStockDTO holds, dropping code, description, category,
		/// kit flag and client, to give a row for the TaskStock table.
		/// </summary>
		public TaskStockDTO CreateTaskStock()
		{
			return new TaskStockDTO
			{
				TaskId = TaskId,
				StockId = StockId,
				QuantityRequested = QuantityRequested,
				QuantityInstalled = QuantityInstalled,
				CreatedLocally = CreatedLocally
			};
		}
	}
}

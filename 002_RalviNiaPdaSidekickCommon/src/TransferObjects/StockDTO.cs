/*
 * Row of the Stock table describing one stock item of a client.
 */
using SQLite;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("Stock")]
	public class StockDTO
	{
		public int Id { get; set; }
		public string Code { get; set; }
		public string Description { get; set; }

		/// <summary>
		/// Stored in the column StockCategoryId; nullable, so a stock item may have no category.
		/// </summary>
		[Column("StockCategoryId")]
		public int? CategoryId { get; set; }
		public bool IsKit { get; set; }
		public int ClientId { get; set; }
	}
}

/*
 * Row of the StockKitPart table: how many of a part stock item one kit stock item holds.
 */
using SQLite;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("StockKitPart")]
	public class StockKitDTO
	{
		public int KitStockId { get; set; }
		public int PartStockId { get; set; }
		public int Quantity { get; set; }
	}
}

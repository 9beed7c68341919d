/*
 * Row of the StockHolding table: a user's quantities of one stock item, split into five counts.
 */
using SQLite;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("StockHolding")]
	public class StockHoldingDTO
	{
		public int UserId { get; set; }
		public int StockId { get; set; }

		/// <summary>
		/// Each quantity property maps to the shorter column name given by its Column attribute.
		/// </summary>
		[Column("Usable")]
		public int UsableQuantity { get; set; }

		[Column("Uplift")]
		public int UpliftQuantity { get; set; }

		[Column("Return")]
		public int ReturnsQuantity { get; set; }

		[Column("Storage")]
		public int StorageQuantity { get; set; }

		[Column("Transfer")]
		public int TransferQuantity { get; set; }
	}
}

/*
 * Row of the StockCategory table: a named stock category belonging to a client.
 */
using SQLite;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("StockCategory")]
	public class StockCategoryDTO
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public int ClientId { get; set; }
	}
}

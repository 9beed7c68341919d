/*
 * Unmapped row for a stock list, combining a client's stock item with an engineer's five holding
 * counts and a Required count.
 */
namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	public class StockListDTO
	{
		public int ClientId { get; set; }
		public string Client { get; set; }
		public int StockId { get; set; }
		public string StockCode { get; set; }
		public string StockDescription { get; set; }
		public bool IsKit { get; set; }
		/// <summary>
		/// Nullable, so a row may have no engineer.
		/// </summary>
		public int? EngineerUserId { get; set; }
		public int Usable { get; set; }
		public int Uplift { get; set; }
		public int Return { get; set; }
		public int Storage { get; set; }
		public int Transfer { get; set; }
		public int Required { get; set; }
	}
}

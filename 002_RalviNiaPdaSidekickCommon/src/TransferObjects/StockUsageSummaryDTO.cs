/*
 * Unmapped per-stock-item totals of installed and uplifted counts, with optional usable and uplift
 * quantities.
 */
namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	public class StockUsageSummaryDTO
	{
		public int StockId { get; set; }
		public int Installed { get; set; }
		public int Uplifted { get; set; }
		public int? UsableQuantity { get; set; }
		public int? UpliftQuantity { get; set; }
	}
}

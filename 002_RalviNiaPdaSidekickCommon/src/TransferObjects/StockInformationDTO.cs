/*
 * A type with no members; it carries no data of its own.
 */
namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	public class StockInformationDTO
	{
	}
}

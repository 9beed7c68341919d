/*
 * Row of the RepairType table: a named repair type belonging to a client.
 */
using SQLite;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("RepairType")]
	public class RepairTypeDTO
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public int ClientId { get; set; }
	}
}

/*
 * Row of the StoreArea table keyed by Id; Name is stored in the column Description.
 */
using SQLite;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("StoreArea")]
	public class StoreAreaDTO
	{
		[PrimaryKey]
		public int Id { get; set; }

		[Column("Description")]
		public string Name { get; set; }
	}
}

/*
 * Row of the sqlite-net table Outlet; each property maps to a column of the same name except
 * PhoneNumber.
 */
using SQLite;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("Outlet")]
	public class OutletDTO
	{
		public int Id { get; set; }
		public string Reference { get; set; }
		public string Name { get; set; }
		public string AddressOne { get; set; }
		public string AddressTwo { get; set; }
		public string AddressThree { get; set; }
		public string PostCode { get; set; }

		/// <summary>
		/// PhoneNumber is read from and written to the column Phone.
		/// </summary>
		[Column("Phone")]
		public string PhoneNumber { get; set; }
		public int ClientId { get; set; }
	}
}

/*
 * Outlet details read from JSON and stored in the ItlOutlet table, with text fields normalised
 * after deserialization.
 */
using System;
using SQLite;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	
	[Table("ItlOutlet")]
	public class ItlOutletDTO
	{
		[JsonProperty (PropertyName = "outletId")]
		public int OutletId { get; set; }

		[JsonProperty (PropertyName = "outletSize")]
		public string OutletSize { get; set; }

		[JsonProperty (PropertyName = "outletType")]
		public string OutletType { get; set; }

		[JsonProperty (PropertyName = "outletSector")]
		public string OutletSector { get; set; }

		[JsonProperty (PropertyName = "unitType")]
		public string UnitType { get; set; }

		/// <summary>
		/// Nullable, as is NumberOfShelves, so missing values stay null and do not take a default.
		/// </summary>
		[JsonProperty (PropertyName = "installationDate")]
		public DateTime? InstallationDate { get; set; }

		[JsonProperty (PropertyName = "unitSize")]
		public string UnitSize { get; set; }

		[JsonProperty (PropertyName = "manufacturer")]
		public string Manufacturer { get; set; }

		[JsonProperty (PropertyName = "numberOfShelves")]
		public int? NumberOfShelves { get; set; }

		/// <summary>
		/// Json.NET calls this once the object is filled; every string property left null becomes
		/// empty, while the nullable date and shelf count are left as they are.
		/// </summary>
		[OnDeserialized]
		internal void OnDeserializedMethod(StreamingContext context)
		{
			this.OutletSize = this.OutletSize ?? string.Empty;
			this.OutletType = this.OutletType ?? string.Empty;
			this.OutletSector = this.OutletSector ?? string.Empty;
			this.UnitType = this.UnitType ?? string.Empty;
			this.UnitSize = this.UnitSize ?? string.Empty;
			this.Manufacturer = this.Manufacturer ?? string.Empty;
		}
	}
}

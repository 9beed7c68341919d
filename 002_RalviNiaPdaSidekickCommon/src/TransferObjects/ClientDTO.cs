/*
 * Client record whose stock, abort code and repair type collections come from JSON but are kept
 * out of the Client table.
 */
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("Client")]
	public class ClientDTO : IEqualityComparer<ClientDTO>
	{
		[JsonProperty(PropertyName = "id")]
		public int Id { get; set; }
        [JsonProperty(PropertyName = "name")]
		public string Name { get; set; }

		[JsonProperty(PropertyName = "stockInformation")]
		[Ignore]
		public StockInformationDTO StockDefinitions { get; set; }

		[JsonProperty(PropertyName = "abortCodes")]
		[Ignore]
		public List<AbortCodeDTO> AbortCodes { get; set; }

		[JsonProperty(PropertyName = "repairTypes")]
		[Ignore]
		public List<RepairTypeDTO> RepairTypes { get; set; }

		/// <summary>
		/// Two clients match when both Id and Name match; the hash uses Id alone, which stays
		/// consistent because matching clients share an Id.
		/// </summary>
		public bool Equals(ClientDTO x, ClientDTO y)
		{
			return x.Id == y.Id && x.Name == y.Name;
		}

		public int GetHashCode(ClientDTO obj)
		{
			return obj.Id.GetHashCode();
		}
	}
}

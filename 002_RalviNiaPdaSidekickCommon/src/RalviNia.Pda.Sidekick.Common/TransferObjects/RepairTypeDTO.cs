using SQLite;
using Newtonsoft.Json;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("RepairType")]
	public class RepairTypeDTO
	{
		[JsonProperty(PropertyName = "id")]
		public int Id { get; set; }
		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }
		[JsonProperty(PropertyName = "clientId")]
		public int ClientId { get; set; }
	}
}

/*
 * Row and JSON shape for an abort code; JSON uses camelCase names, and SQLite stores Name in a
 * column called Description.
 */
using SQLite;
using Newtonsoft.Json;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("AbortCode")]
	public class AbortCodeDTO
	{
		[JsonProperty(PropertyName = "id")]
		public int Id { get; set; }
        [JsonProperty(PropertyName = "name")]
        [Column("Description")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "clientId")]
        public int ClientId { get; set; }
        [JsonProperty(PropertyName = "isDeleted")]
        public bool IsDeleted { get; set; }
	}
}

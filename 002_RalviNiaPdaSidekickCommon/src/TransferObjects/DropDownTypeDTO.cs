/*
 * Drop-down type keyed by Id, with Name stored in the Description column; its answer options are
 * loaded from JSON only, not from the table.
 */
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("DropDownType")]
	public class DropDownTypeDTO
	{
		[PrimaryKey]
		[JsonProperty(PropertyName = "id")]
		public int Id { get; set; }
        [JsonProperty(PropertyName = "name")]
        [Column("Description")]
        public string Name { get; set; }

		[Ignore]
		[JsonProperty(PropertyName = "answers")]
		public List<DropDownAnswerDTO> Answers { get; set; }
	}
}

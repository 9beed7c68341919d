/*
 * Drop-down answer option read from JSON and stored in the DropDownAnswer table, linked to its
 * type and optionally to a parent option.
 */
using SQLite;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Table("DropDownAnswer")]
	public class DropDownAnswerDTO
    {
        [JsonProperty (PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty (PropertyName = "dropDownTypeId")]
        public int DropDownTypeId { get; set; }

        [JsonProperty (PropertyName = "text")]
        public string Text { get; set; }

        [JsonProperty (PropertyName = "parentId")]
        public int? ParentId { get; set; }

        [JsonProperty(PropertyName = "category")]
        public string Category { get; set; }

        /// <summary>
        /// Json.NET runs this after filling the object, so a missing or null category becomes an
        /// empty string.
        /// </summary>
        [OnDeserialized]
		internal void OnDeserializedMethod(StreamingContext context)
		{
			if(this.Category == null)
			{
				this.Category = string.Empty;
			}
		}
    }
}

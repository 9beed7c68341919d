namespace RalviNia.Pda.Sidekick.Core.BL.Common
{
    /// <summary>
    /// Repair task data (the repair type chosen), kept as XML in the task's XmlFromPda.
    /// </summary>
    public class RepairTypeData
    {
        /// <summary>
        /// Element name in stored task XML. Renaming it breaks existing data.
        /// </summary>
        public int RepairTypeId { get; set; }
    }
}

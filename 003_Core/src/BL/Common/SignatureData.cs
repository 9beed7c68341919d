namespace RalviNia.Pda.Sidekick.Core.BL.Common
{
    /// <summary>
    /// Signature task data, kept as XML in the task's XmlFromPda.
    /// </summary>
    public class SignatureData
    {
        /// <summary>
        /// Element names in stored task XML. Renaming them breaks existing data.
        /// </summary>
        public string Name { get; set; }
        public string Role { get; set; }
    }
}

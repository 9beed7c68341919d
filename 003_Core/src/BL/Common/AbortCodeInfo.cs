namespace RalviNia.Pda.Sidekick.Core.BL.Common
{
    /// <summary>
    /// Job abort task data (the abort code chosen), kept as XML in the task's XmlFromPda.
    /// </summary>
    public class AbortCodeInfo
    {
        /// <summary>
        /// XmlSerializer uses property names as element names. Renaming a property breaks reading
        /// XML already stored in tasks.
        /// </summary>
        public int Id { get; set; }
    }
}

namespace RalviNia.Pda.Sidekick.Core.BL.Common
{
    /// <summary>
    /// PAT survey task data (whether a PAT test is required), kept as XML in the task's XmlFromPda.
    /// </summary>
    public class PatSurveyData
    {
        /// <summary>
        /// XmlSerializer uses property names as element names. Renaming a property breaks stored
        /// task XML.
        /// </summary>
        public bool Required { get; set; }
    }
}

namespace RalviNia.Pda.Sidekick.Core.BL.Enums
{
    /// <summary>
    /// The colour shown for a job, task, stock item or question: green when done or in time,
    /// amber when close or in progress, red when late or failed.
    /// </summary>
    public enum ServiceLevelResult
    {
        /// <summary>
        /// NotApplicable is zero, so it is the default of unset fields.
        /// </summary>
        NotApplicable,
        Green,
        Amber,
        Red
    }
}

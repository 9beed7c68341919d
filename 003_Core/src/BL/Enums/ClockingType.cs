namespace RalviNia.Pda.Sidekick.Core.BL.Enums
{
    /// <summary>
    /// Timing entry types; stored as the TypeId of a timing.
    /// </summary>
    public enum ClockingType
    {
        /// <summary>
        /// Explicit values start at 1; renumbering would misread timings already stored.
        /// </summary>
        ClockIn = 1,
        ClockOut = 2
    }
}

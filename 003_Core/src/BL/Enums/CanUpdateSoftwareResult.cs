/*
 * Yes has value 0, so an unset result of this type reads as Yes.
 */
namespace RalviNia.Pda.Sidekick.Core.BL.Enums
{
    public enum CanUpdateSoftwareResult
    {
        Yes,
        JobsStarted,
        TimingsNotSynced,
        UnexpectedIssue
    }
}

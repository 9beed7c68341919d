/*
 * Success is 0 and the default; each later member counts up by one.
 */
namespace RalviNia.Pda.Sidekick.Core.BL.Enums
{
    public enum SyncServerTimeResult
    {
        Success,
        IncorrectTime,
        ConnectionIssue,
        Error
    }
}

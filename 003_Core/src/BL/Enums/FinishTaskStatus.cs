/*
 * TaskCompleted is 0 and the default; the members take 0 to 5 in order.
 */
namespace RalviNia.Pda.Sidekick.Core.BL.Enums
{
    public enum FinishTaskStatus
    {
        TaskCompleted,
        ValidationFail,
        AbortingJobAbort,
        PerformPatNowConfirmationRequired,
        ErrorCreatingTask,
        DataCommitError
    }
}

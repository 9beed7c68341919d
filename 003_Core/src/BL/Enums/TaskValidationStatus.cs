/*
 * Success is 0 and the default value, and the nineteen failure members run from 1 to 19 in
 * declared order, so inserting or reordering members changes their numeric values.
 */
namespace RalviNia.Pda.Sidekick.Core.BL.Enums
{
    /// <summary>
    /// Result of validating a task before it is finished.
    /// </summary>
    public enum TaskValidationStatus
    {
        Success,
        InvalidActionedState,
        AbortTaskCommentsNeeded,
        UnexpectedTaskType,
        NoSignatureInformation,
        NoSignatureName,
        NoSignatureRole,
        NoSignatureCapture,
        NoValidAnswer,
        NoUnitCode,
        ExpiryDateRequired,
        ExpiryDateTooClose,
        CommentsRequired,
        PaperworkRequired,
        UnansweredResults,
        UnactionedStockItem,
        UnansweredQuestions,
        PhotoRequired,
        CantAbortTaskType,
        AbortReasonRequired
    }
}

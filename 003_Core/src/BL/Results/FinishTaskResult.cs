/*
 * Holds the outcome of finishing a task; Success is true only when Status is TaskCompleted,
 * whatever ValidationStatus holds.
 */
using RalviNia.Pda.Sidekick.Core.BL.Enums;

namespace RalviNia.Pda.Sidekick.Core.BL.Results
{
    public class FinishTaskResult
    {
        public FinishTaskStatus Status { get; set; }
        public bool Success { get { return Status == FinishTaskStatus.TaskCompleted; } }
        public TaskValidationStatus ValidationStatus { get; set; }
    }
}

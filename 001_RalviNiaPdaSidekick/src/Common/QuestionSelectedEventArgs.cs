/*
 * Event data carrying a question id, instance version and questionnaire task id.
 */
using System;

namespace RalviNia.Pda.Sidekick.Common
{
    public class QuestionSelectedEventArgs : EventArgs
    {
        public int QuestionId { get; set; }
        public int InstanceVersion { get; set; }
        public int QuestionnaireTaskId { get; set; }
    }
}

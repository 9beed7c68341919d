namespace RalviNia.Pda.Sidekick.Common.Constants
{
	/// <summary>
	/// The keys of the extras passed between screens in intents.
	/// </summary>
	public static class IntentKeys
	{
		/// <summary>
		/// Sender and receiver look extras up by these exact strings, so a changed value affects
		/// both ends.
		/// </summary>
		public const string SelectedJobId = "SelectedJobId";
		public const string SelectedTaskId = "SelectedTaskId";
		public const string IsAbortingTask = "IsAbortingTask";
		public const string JobComments = "JobComments";
		public const string TaskComments = "TaskComments";
		public const string QuestionId = "QuestionId";
		public const string CanEdit = "CanEdit";
	}
}

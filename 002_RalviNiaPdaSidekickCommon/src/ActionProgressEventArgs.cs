/*
 * Event payload carrying a progress value, action and message indexes, a message text and a tag.
 */
using System;

namespace RalviNia.Pda.Sidekick.Common
{
	public class ActionProgressEventArgs : EventArgs
	{
		public double Progress { get; set; }
		public int ActionIndex { get; set; }
		public int MessageIndex { get; set; }
		public string Message { get; set; }
		public string Tag { get; set; }
	}
}

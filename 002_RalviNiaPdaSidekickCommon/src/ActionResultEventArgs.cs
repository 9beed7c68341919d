/*
 * Generic event payload carrying a single result value of type T.
 */
using System;

namespace RalviNia.Pda.Sidekick.Common
{
	public class ActionResultEventArgs<T> : EventArgs
	{
		public T Result { get; set; }
	}
}

/*
 * Exception carrying the name of the download section that did not complete.
 */
using System;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	public class IncompletedDownloadException : Exception
	{
		public string IncompletedDownloadSection { get; set; }
	}
}

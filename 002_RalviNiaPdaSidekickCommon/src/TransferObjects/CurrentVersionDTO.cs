/*
 * Holds a published version number and link, and compares it with a running version.
 */
using System;
using Newtonsoft.Json;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	public class CurrentVersionDTO
	{

		#region Properties

		public int Major { get; set; }
		public int Minor { get; set; }
		public int Build { get; set; }
		public string Url { get; set; }

		[JsonIgnore]
		public bool IsNewerVersionAvailable { get; private set; }

		#endregion

		public void CheckIfNewerVersionIsAvailable (Version systemVersion)
		{
			IsNewerVersionAvailable = false;
			// A difference in any component sets the flag, in either direction, so 2.0.0 checked
			// against a running 2.1.0 also gives true.
			if (Major != systemVersion.Major || systemVersion.Minor != Minor || systemVersion.Build != Build)
			{
				IsNewerVersionAvailable = true;
			}
		}

	}
}

/*
 * Static helpers that turn enum values into display strings and loosely formatted version text
 * into System.Version objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace RalviNia.Pda.Sidekick.Common
{
	public static class Conversion
	{
		public static List<string> EnumToString<T>(bool spaceOutWords = false)
		{
			return Enum.GetValues (typeof(T)).Cast<T> ().Select(v => 
				{
					if(!spaceOutWords)
					{
						return v.ToString();
					}

					// Puts a space before every uppercase letter and joins the pieces, so
					// InProgress becomes " In Progress", with a leading space.
					return v.ToString().Select(x => char.IsUpper(x) ? " " + x : x.ToString()).Aggregate((c,n) => c + n);
				}).ToList();
		}

		public static Version StringToVersion (string versionCode)
		{
			int major = 0;
			int minor = 0;
			int build = 0;

			// Major takes the first run of digits, and minor and build are read only after a dot,
			// so "v1.2.3" gives 1.2.3, "123" gives 123.0.0 and text with no digits gives 0.0.0; a
			// digit run beyond int range makes int.Parse throw.
			var match = Regex.Match (versionCode, @"(?<major>\d+)\.?(?<minor>\d+)?\.?(?<build>\d+)?");

			if (match.Success) {
				if(match.Groups["major"].Success)
				{
					major = int.Parse (match.Groups["major"].Value);
				}

				if(match.Groups["minor"].Success)
				{
					minor = int.Parse (match.Groups["minor"].Value);
				}

				if(match.Groups["build"].Success)
				{
					build = int.Parse (match.Groups["build"].Value);
				}
			}

			return new Version (major, minor, build);
		}
	}
}

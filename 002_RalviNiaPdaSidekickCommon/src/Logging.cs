using RalviNia.Pda.Sidekick.Common.DAL;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace RalviNia.Pda.Sidekick.Common
{
	/// <summary>
	/// Keeps the exceptions raised on the device in log files, one file per exception, until they are uploaded.
	/// </summary>
	public static class Logging
	{
		#region Properties

		/// <summary>
		/// The user logged in, written with each exception.
		/// </summary>
		public static string Username { get; set; }

		/// <summary>
		/// The version of the application, written with each exception.
		/// </summary>
		public static string Version { get; set; }

		private static string LogFolderPath
		{
			get { return Path.Combine(IO.PersonalFolderPath, "Logs"); }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Writes the exception, with any additional information, to a new log file.
		/// </summary>
		public static void SaveException(Exception ex, params string[] additionalInformation)
		{
			try
			{
				// Username and Version are whatever was last set, null if never set.
				var exception = new ExceptionDTO(ex)
				{
					Username = Username,
					Version = Version,
					Data = additionalInformation.ToList()
				};

				Directory.CreateDirectory(LogFolderPath);
				// Named by timestamp (yyyyMMdd-HHmmss) then the GUID as 32 hex digits, so two
				// exceptions in the same second get separate files and the names sort by time.
				File.WriteAllText(Path.Combine(LogFolderPath, string.Format("{0:yyyyMMdd-HHmmss}-{1:N}.xml", exception.TimeStamp, Guid.NewGuid())), Serialisation.Serialise(exception));
			}
			catch (Exception)
			{
				// A failure to log must not raise a further exception in the code reporting one.
			}
		}

		/// <summary>
		/// The number of exceptions logged and not yet uploaded.
		/// </summary>
		public static int GetLogFileCount()
		{
			// Counts every file in the folder, readable or not; 0 when the folder does not exist.
			return GetLogFiles().Length;
		}

		/// <summary>
		/// Uploads the logged exceptions and deletes the log files that were sent.
		/// </summary>
		/// <returns>True when the exceptions were uploaded (or there were none); false otherwise, the log files being kept</returns>
		public static Task<bool> UploadExceptions(string username, string hashedPassword, int applicationId = 16)
		{
			// Connectivity and other failures both yield false, and the files are kept.
			return BaseServiceAPI.ServiceQuery(async () =>
			{
				var logFiles = GetLogFiles();
				if (!logFiles.Any())
				{
					return true;
				}

				// A log file that cannot be read yet is kept for the next upload
				logFiles = logFiles.Where(f => Serialisation.Deserialize<ExceptionDTO>(File.ReadAllText(f)) != null).ToArray();
				// The files are read a second time; any that fail to deserialize now are dropped
				// from the upload.
				var exceptions = logFiles.Select(f => Serialisation.Deserialize<ExceptionDTO>(File.ReadAllText(f))).Where(e => e != null).ToList();
				exceptions.ForEach(e => e.ApplicationId = applicationId);

				// A failed upload throws before the deletes below, so every file is kept for the
				// next attempt.
				await new ExceptionServiceAPI(username, hashedPassword).UploadExceptions(exceptions);

				// Only the files picked above are deleted; a file logged since then waits for the
				// next upload.
				foreach (var logFile in logFiles)
				{
					File.Delete(logFile);
				}

				return true;
			}, false, false);
		}

		private static string[] GetLogFiles()
		{
			// No folder means nothing has been logged yet.
			return Directory.Exists(LogFolderPath) ? Directory.GetFiles(LogFolderPath) : new string[0];
		}

		#endregion
	}
}

using RalviNia.Pda.Sidekick.Common.DAL;
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace RalviNia.Pda.Sidekick.Common
{
	/// <summary>
	/// The files the application keeps in its personal folder on the device.
	/// </summary>
	public static class IO
	{
		#region Properties

		internal static string PersonalFolderPath
		{
			// SpecialFolderOption.Create makes the folder when it does not exist yet.
			get { return Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create); }
		}

		/// <summary>
		/// The SQLite database holding the user's data.
		/// </summary>
		public static string DatabaseFilePath
		{
			get { return Path.Combine(PersonalFolderPath, "sidekick.db"); }
		}

		/// <summary>
		/// The local copy of the help document.
		/// </summary>
		public static string HelpDocumentFilePath
		{
			get { return Path.Combine(PersonalFolderPath, "sidekickandroidhelp.pdf"); }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Copies the whole of one stream into another.
		/// </summary>
		public static void ReadWriteStream(Stream readStream, Stream writeStream)
		{
			// Copies from the read stream's current position to its end; neither stream is closed.
			readStream.CopyTo(writeStream);
		}

		/// <summary>
		/// Downloads a file from the web to a local path.
		/// </summary>
		/// <returns>True when the file was downloaded; false otherwise</returns>
		public static Task<bool> DownloadFile(string url, string localPath)
		{
			// Both connectivity and other failures yield false; the url is logged with any other
			// error.
			return BaseServiceAPI.ServiceQuery(async () =>
			{
				// Each download uses its own client and handler, disposed once the copy is done.
				using (var client = new HttpClient(BaseServiceAPI.MessageHandler))
				using (var download = await client.GetStreamAsync(url))
				using (var localFile = new FileStream(localPath, FileMode.Create))
				{
					ReadWriteStream(download, localFile);
				}

				return true;
			}, false, false, url);
		}

		#endregion
	}
}

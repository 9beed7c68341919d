/*
 * Serializable snapshot of an exception and its chain of inner exceptions, with a readable text
 * form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RalviNia.Pda.Sidekick.Common.TransferObjects
{
	[Serializable]
	public class ExceptionDTO
	{
		public ExceptionDTO InnerException { get; set; }
		public string ExceptionType { get; set; }
		public string Message { get; set; }
		public string StackTrace { get; set; }
		public string Source { get; set; }
		public string Username { get; set; }
		public DateTime TimeStamp { get; set; }
		public string Version { get; set; }
		public List<string> Data { get; set; }
		public int ApplicationId { get; set; }

		public ExceptionDTO()
		{ }

		/// <summary>
		/// Copies the exception's type name, message, stack trace and source and stamps the local
		/// time; Username, Version and Data stay unset for the caller to fill.
		/// </summary>
		public ExceptionDTO(Exception ex)
		{
			this.ExceptionType = ex.GetType().FullName;
			this.Message = ex.Message;
			this.StackTrace = ex.StackTrace;
			this.Source = ex.Source;
			this.TimeStamp = DateTime.Now;
			this.ApplicationId = 16;

			if (ex.InnerException != null)
			{
				// Recurses down the inner-exception chain and builds one nested snapshot per
				// level.
				this.InnerException = new ExceptionDTO(ex.InnerException);
			}
		}

		/// <summary>
		/// Prints only this level's fields; an inner snapshot is not included.
		/// </summary>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();

			builder.AppendLine("Exception Type: " + this.ExceptionType);
			builder.AppendLine("Message: " + this.Message);
			builder.AppendLine("Stack Trace: " + this.StackTrace);
			builder.AppendLine("Source: " + this.Source);
			builder.AppendLine("Time Stamp: " + this.TimeStamp.ToString("dd/MM/yyyy HH:mm:ss"));
			builder.AppendLine("Username: " + this.Username);
			builder.AppendLine("Version: " + this.Version);

			if(this.Data != null && this.Data.Any())
			{
				// Joins the entries with a comma and a space, so ["a", "b"] becomes "a, b"; the
				// line is skipped when Data is null or empty.
				builder.AppendLine("Data: " + this.Data.Aggregate((c, n) => string.Format("{0}, {1}", c, n)));
			}

			return builder.ToString();
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
	/// <summary>
	/// Static data access for PublishedQuestionnaire rows. Each method opens its own connection,
	/// and a SQLiteException is logged and returned as false or null.
	/// </summary>
	public class PublishedQuestionnaireDAL : BaseDAL
	{
		/// <summary>
		/// Inserts or updates the published questionnaire.
		/// </summary>
		/// <returns><c>true</c>, if or update published questionnaire was inserted, <c>false</c> otherwise.</returns>
		/// <param name="publishedQuestionnaire">Published questionnaire.</param>
		public static bool InsertOrUpdate(PublishedQuestionnaireDTO publishedQuestionnaire)
		{
			var publishedQuestionnaires = new List<PublishedQuestionnaireDTO>();
			publishedQuestionnaires.Add(publishedQuestionnaire);

			return InsertOrUpdate(publishedQuestionnaires);
		}

		/// <summary>
		/// Inserts or updates the published questionnaires.
		/// </summary>
		/// <returns><c>true</c>, if or update published questionnaire was inserted, <c>false</c> otherwise.</returns>
		/// <param name="publishedQuestionnaires">Published questionnaires.</param>
		public static bool InsertOrUpdate(List<PublishedQuestionnaireDTO> publishedQuestionnaires)
		{
			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					// The whole list is written in one transaction. If a write throws, Commit is
					// never reached and disposing the connection rolls back the open transaction,
					// so no row is changed.
					conn.BeginTransaction();
					publishedQuestionnaires.ForEach(pq => conn.InsertOrReplace(pq));
					conn.Commit();
				}

				return true;
			}
			catch(SQLiteException ex)
			{
				Logging.SaveException(ex);
				return false;
			}
		}

		/// <summary>
		/// Deletes the questionnaire.
		/// </summary>
		/// <returns><c>true</c>, if questionnaire was deleted, <c>false</c> otherwise.</returns>
		/// <param name="id">Identifier.</param>
		/// <param name="version">Version.</param>
		public static bool Delete(int id, int version)
		{
			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					// Affecting zero rows is not an error, so true is returned even when no row
					// matches both id and version.
					conn.Execute(@"DELETE
                                       FROM PublishedQuestionnaire
                                       WHERE Id = ?
                                       AND Version = ?", id, version);
				}

				return true;
			}
			catch(SQLiteException ex)
			{
				Logging.SaveException(ex);
				return false;
			}
		}

		/// <summary>
		/// Deletes all published questionnaires.
		/// </summary>
		/// <returns><c>true</c>, if questionnaire was deleted, <c>false</c> otherwise.</returns>
		public static bool DeleteAll()
		{
			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					conn.DeleteAll<PublishedQuestionnaireDTO>();
				}

				return true;
			}
			catch(SQLiteException ex)
			{
				Logging.SaveException(ex);
				return false;
			}
		}

		/// <summary>
		/// Gets all published questionnaire.
		/// </summary>
		/// <returns>The questionnaires.</returns>
		public static List<PublishedQuestionnaireDTO> GetQuestionnaires()
		{
			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					// An empty table gives an empty list, while null means the read failed.
					return conn.Table<PublishedQuestionnaireDTO>().ToList();
				}
			}
			catch(SQLiteException ex)
			{
				Logging.SaveException(ex);
				return null;
			}
		}

		/// <summary>
		/// Finds the unused questionanires.
		/// </summary>
		/// <returns>The unused questionanires.</returns>
		public static List<PublishedQuestionnaireDTO> FindUnusedQuestionanires()
		{
			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					// A row counts as unused when no TaskQuestionnaire has the same
					// QuestionnaireId and Version. Only Id, Version and Name are selected, so
					// other properties keep their default values.
					return conn.Query<PublishedQuestionnaireDTO>(
						@"SELECT Id,
                                              Version,
                                              Name
                                       FROM PublishedQuestionnaire
                                       WHERE RowId NOT IN (SELECT pq.rowid
                                                           FROM TaskQuestionnaire tq
                                                           INNER JOIN PublishedQuestionnaire pq
                                                           WHERE tq.QuestionnaireId = pq.Id
                                                           AND tq.Version = pq.Version)").ToList();
				}
			}
			catch(SQLiteException ex)
			{
				Logging.SaveException(ex);
				return null;
			}
		}
	}
}

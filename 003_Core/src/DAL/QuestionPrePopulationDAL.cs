using System.Linq;
using System.Collections.Generic;
using SQLite;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
	/// <summary>
	/// Static data access for QuestionPrePopulation rows, following the same pattern: one
	/// connection per call, with a SQLiteException logged and returned as false or null.
	/// </summary>
	public class QuestionPrePopulationDAL : BaseDAL
	{
		/// <summary>
		/// Inserts or updates a question pre-population.
		/// </summary>
		/// <returns><c>true</c>, if or update was inserted, <c>false</c> otherwise.</returns>
		/// <param name="prePopulation">Pre-population.</param>
		public static bool InsertOrUpdate(QuestionPrePopulationDTO prePopulation)
		{
			var prePopulations = new List<QuestionPrePopulationDTO>();
			prePopulations.Add(prePopulation);

			return InsertOrUpdate(prePopulations);
		}

		/// <summary>
		/// Inserts or updates a list of question pre-populations.
		/// </summary>
		/// <returns><c>true</c>, if or update was inserted, <c>false</c> otherwise.</returns>
		/// <param name="prePopulations">Pre-populations.</param>
		public static bool InsertOrUpdate(List<QuestionPrePopulationDTO> prePopulations)
		{
			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					// All items go into one transaction, so a throw part way through leaves none
					// of them stored.
					conn.BeginTransaction();
					prePopulations.ForEach(pp => conn.InsertOrReplace(pp));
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
		/// Deletes the question pre-population by instance id.
		/// </summary>
		/// <returns><c>true</c>, if by instance identifier was deleted, <c>false</c> otherwise.</returns>
		/// <param name="instanceId">Instance identifier.</param>
		public static bool DeleteByInstanceId(int instanceId)
		{
			var instanceIds = new List<int>();
			instanceIds.Add(instanceId);

			return DeleteByInstanceId(instanceIds);
		}

		/// <summary>
		/// Deletes the question pre-population by instance id.
		/// </summary>
		/// <returns><c>true</c>, if by instance identifier was deleted, <c>false</c> otherwise.</returns>
		/// <param name="instanceIds">Instance identifiers.</param>
		public static bool DeleteByInstanceId(List<int> instanceIds)
		{
			try
			{
				// The id list is written into the command text itself, so Execute is called
				// without bound arguments.
				var commandString = string.Format(
					@"DELETE
                                            FROM   QuestionPrePopulation
                                            WHERE  InstanceId IN ({0})", 
					BaseDAL.IdListToParameterList(instanceIds));

				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					conn.Execute(commandString);
				}

				// Also true when no row had any of the listed InstanceIds.
				return true;
			}
			catch (SQLiteException ex)
			{
				Logging.SaveException(ex);
				return false;
			}
		}

		/// <summary>
		/// Deletes all question pre-population.
		/// </summary>
		/// <returns><c>true</c>, if all was deleted, <c>false</c> otherwise.</returns>
		public static bool DeleteAll()
		{
			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					conn.DeleteAll<QuestionPrePopulationDTO>();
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
		/// Finds the question pre-population by task id and question id.
		/// </summary>
		/// <returns>The by task and question.</returns>
		/// <param name="taskId">Task identifier.</param>
		/// <param name="questionId">Question identifier.</param>
		public static QuestionPrePopulationDTO FindByTaskAndQuestion(int taskId, int questionId)
		{
			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					// Pre-populations are reached through the task's TaskQuestionnaire rows
					// sharing an InstanceId. More than one matching row makes SingleOrDefault
					// throw InvalidOperationException, which is not caught here. No match and a
					// failed read both give null.
					return conn.Query<QuestionPrePopulationDTO>(
						@"SELECT qpp.QuestionId,
                                              qpp.InstanceId,
                                              qpp.Answer
                                       FROM TaskQuestionnaire tq
                                       INNER JOIN QuestionPrePopulation qpp ON tq.InstanceId = qpp.InstanceId
                                       WHERE TaskId = ?
                                       AND QuestionId = ?", taskId, questionId).SingleOrDefault();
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

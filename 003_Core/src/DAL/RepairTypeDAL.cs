using System;
using System.Linq;
using System.Collections.Generic;
using SQLite;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
	/// <summary>
	/// Data access for the RepairType table, keyed for lookup by client. A SQLiteException is
	/// logged and returned as false or null.
	/// </summary>
	public class RepairTypeDAL : BaseDAL
	{
		/// <summary>
		/// Inserts or updates a repair type.
		/// </summary>
		/// <returns><c>true</c>, if or update was inserted, <c>false</c> otherwise.</returns>
		/// <param name="repairType">Repair type.</param>
		public static bool InsertOrUpdate(RepairTypeDTO repairType)
		{
			var repairTypes = new List<RepairTypeDTO>();
			repairTypes.Add(repairType);

			return InsertOrUpdate(repairTypes);
		}

		/// <summary>
		/// Inserts or updates a list of repair types.
		/// </summary>
		/// <returns><c>true</c>, if or update were inserted, <c>false</c> otherwise.</returns>
		/// <param name="repairTypes">Repair types.</param>
		public static bool InsertOrUpdate(List<RepairTypeDTO> repairTypes)
		{
			try
			{
				// The second argument is sqlite-net's storeDateTimeAsTicks. With false, DateTime
				// values are stored as text, so connections that read them back need the same
				// setting.
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					// One transaction for the batch, so a failing row leaves none of the list
					// written. An empty list returns true.
					conn.BeginTransaction();
					repairTypes.ForEach(rt => conn.InsertOrReplace(rt));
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
		/// Deletes repair types by client id.
		/// </summary>
		/// <returns><c>true</c>, if by client identifier was deleted, <c>false</c> otherwise.</returns>
		/// <param name="clientId">Client identifier.</param>
		public static bool DeleteByClientId(int clientId)
		{
			// Wraps the id in an array so both overloads build the same IN clause.
			var clientIds = new [] {clientId};

			return DeleteByClientId(clientIds);
		}

		/// <summary>
		/// Deletes repair types by client id.
		/// </summary>
		/// <returns><c>true</c>, if by client identifier was deleted, <c>false</c> otherwise.</returns>
		/// <param name="clientIds">Client identifier.</param>
		public static bool DeleteByClientId(IEnumerable<int> clientIds)
		{
			try
			{
				// Client ids are formatted into the SQL text, so Execute receives no bound
				// arguments.
				var commandString = string.Format(
					@" DELETE
                                             FROM  RepairType
                                             WHERE ClientId IN ({0})", 
					BaseDAL.IdListToParameterList(clientIds));

				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					conn.Execute(commandString);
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
		/// Deletes all repair types.
		/// </summary>
		/// <returns><c>true</c>, if all was deleted, <c>false</c> otherwise.</returns>
		public static bool DeleteAll()
		{
			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					conn.DeleteAll<RepairTypeDTO>();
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
		/// Finds repair types by client id.
		/// </summary>
		/// <returns>The by client identifier.</returns>
		/// <param name="clientId">Client identifier.</param>
		public static List<RepairTypeDTO> FindByClientId(int clientId)
		{
			var clientIds = new int[] {clientId};

			return FindByClientId(clientIds);
		}

		/// <summary>
		/// Finds repair types by client id.
		/// </summary>
		/// <returns>The by client identifiers.</returns>
		/// <param name="clientIds">Client identifiers.</param>
		public static List<RepairTypeDTO> FindByClientId(IList<int> clientIds)
		{
			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					// sqlite-net translates Contains on the id list into an SQL IN test, so the
					// filtering runs in the database, not in memory.
					return conn.Table<RepairTypeDTO>().Where(rt => clientIds.Contains(rt.ClientId)).ToList();
				}
			}
			catch(SQLiteException ex)
			{
				Logging.SaveException(ex);
				return null;
			}
		}

		/// <summary>
		/// Finds repair types by client id and name.
		/// </summary>
		/// <returns>The by client identifier and name.</returns>
		/// <param name="clientId">Client identifier.</param>
		/// <param name="name">Name.</param>
		public static RepairTypeDTO FindByClientIdAndName(int clientId, string name)
		{
			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					// Both client and name must match exactly. Two repair types with the same
					// client and name make SingleOrDefault throw InvalidOperationException, which
					// is not caught here.
					return conn.Table<RepairTypeDTO>().SingleOrDefault(rt => rt.ClientId == clientId &&
																			rt.Name == name);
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

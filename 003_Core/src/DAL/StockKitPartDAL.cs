/*
 * Stores kit composition rows in the local SQLite database, each row linking a kit stock item to a
 * part stock item and the part's quantity. Writes are batch upserts and deletes by kit, by client
 * or of everything. Reads list rows by kit or by part, and total how many of a part a user has
 * installed inside kits. Every method opens its own connection, logs any SQLiteException and
 * returns false, null or 0 instead of throwing.
 */
using System.Linq;
using System.Collections.Generic;
using SQLite;
using System.Linq.Expressions;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
// ReSharper disable once CheckNamespace
	public class StockKitPartDAL : BaseDAL
	{
		public static bool InsertOrUpdate(StockKitDTO stockKit)
		{
			var stockKits = new List<StockKitDTO>();
			stockKits.Add(stockKit);
			return InsertOrUpdate(stockKits);
		}

		public static bool InsertOrUpdate(List<StockKitDTO> stockKits)
		{
			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					// All rows are written in one transaction and one commit; a row with an
					// existing key is replaced entirely.
					conn.BeginTransaction();
					stockKits.ForEach(s => conn.InsertOrReplace(s));
					conn.Commit();
				}
				return true;
			}
			catch (SQLiteException ex)
			{
				Logging.SaveException(ex);
				return false;
			}
		}

		public static bool DeleteByKitId(int stockId)
		{
			var stockIds = new List<int>();
			stockIds.Add(stockId);
			return DeleteByKitId(stockIds);
		}

		public static bool DeleteByKitId(List<int> stockIds)
		{
			try
			{
				// The id list text from IdListToParameterList is formatted directly into the
				// statement.
				var sql = string.Format(
					@"DELETE
                                            FROM  StockKitPart
                                            WHERE KitStockId IN ({0})",
					IdListToParameterList(stockIds)
					);

				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					conn.Execute(sql);
				}
				return true;
			}
			catch (SQLiteException ex)
			{
				Logging.SaveException(ex);
				return false;
			}
		}

		public static bool DeleteByClientId(int clientId)
		{
			// A one-element array satisfies the IEnumerable overload, so there is a single delete
			// path.
			return DeleteByClientId(new[] { clientId });
		}

		public static bool DeleteByClientId(IEnumerable<int> clientIds)
		{
			try
			{
				// Deletes the parts of every kit whose Stock row belongs to one of the clients.
				// This must run before those Stock rows are removed; otherwise the subquery finds
				// no kits and the parts stay behind.
				var sql = string.Format(
					@"DELETE 
                                            FROM StockKitPart 
                                            WHERE KitStockId IN (SELECT s.Id
                                                    FROM   Stock s
                                                    WHERE  s.ClientId IN ({0}))",
                                            IdListToParameterList(clientIds)
					);

				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					conn.Execute(sql);
				}
				return true;
			}
			catch (SQLiteException ex)
			{
				Logging.SaveException(ex);
				return false;
			}
		}

		public static bool DeleteAll()
		{
			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					// The table cleared is the one mapped by StockKitDTO.
					conn.DeleteAll<StockKitDTO>();
				}
				return true;
			}
			catch (SQLiteException ex)
			{
				Logging.SaveException(ex);
				return false;
			}
		}

		public static List<StockKitDTO> FindByKitStockId(int kitStockId)
		{
			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					// Returns an empty list when the kit has no parts and null only on a database
					// error.
					return conn.Table<StockKitDTO>().Where(s => s.KitStockId == kitStockId).ToList();
				}
			}
			catch (SQLiteException ex)
			{
				Logging.SaveException(ex);
				return null;
			}
		}

		public static List<StockKitDTO> FindByPartStockId(int partStockId)
		{
			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					return conn.Table<StockKitDTO>().Where(s => s.PartStockId == partStockId).ToList();
				}
			}
			catch (SQLiteException ex)
			{
				Logging.SaveException(ex);
				return null;
			}
		}

		public static int GetPartItemInstalledAsPartOfKit(int userId, int partStockId)
		{
			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					// Adds up, over tasks in jobs assigned to the user, each installed kit
					// quantity times the part's quantity per kit. For example, a kit holding 2 of
					// the part installed 3 times, plus another kit holding 1 installed 4 times,
					// gives 3*2 + 4*1 = 10. IFNULL turns the empty-set NULL into 0. Both values
					// are bound as ? parameters in the order written.
					return conn.ExecuteScalar<int>(@"SELECT IFNULL(SUM(ts.QuantityInstalled * skp.Quantity),0) AS PartItemsInstalled
                                       FROM  TaskStock ts
                                       INNER JOIN Task t ON ts.TaskId = t.Id
                                       INNER JOIN Job j ON t.JobId = j.Id
                                       INNER JOIN StockKitPart skp ON ts.StockId = skp.KitStockId
                                       WHERE j.AssignedToUserId = ?
                                       AND skp.PartStockId = ?",
										userId, partStockId);

				}
			}
			catch (SQLiteException ex)
			{
				Logging.SaveException(ex);
				// A failure returns 0, the same value as nothing installed, so callers cannot tell
				// the two apart.
				return 0;
			}
		}

	}
}

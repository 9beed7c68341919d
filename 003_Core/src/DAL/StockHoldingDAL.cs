/*
 * Stores stock holdings in the local SQLite database. It can save them in batches, delete them by
 * user or all at once, and read them back in two ways. Each method opens its own connection on
 * IO.DatabaseFilePath, so calls share no state and need no order. A SQLiteException is logged and
 * turned into false for writes or null for reads. Any other exception reaches the caller.
 */
using System.Linq;
using System.Collections.Generic;
using SQLite;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.DAL.Common;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
// ReSharper disable once CheckNamespace
	public class StockHoldingDAL : BaseDAL
	{
		/// <summary>
		/// Wraps the one holding in a list so that single and batch saves take the same
		/// transactional path.
		/// </summary>
		public static bool InsertOrUpdate(StockHoldingDTO stockHolding)
		{
			var holdings = new List<StockHoldingDTO>();
			holdings.Add(stockHolding);
			return InsertOrUpdate(holdings);
		}

		public static bool InsertOrUpdate(List<StockHoldingDTO> stockHoldings)
		{
			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					// The transaction makes the loop one commit rather than one per row. A row
					// whose key already exists is replaced whole, not merged.
					conn.BeginTransaction();
					stockHoldings.ForEach(sh => conn.InsertOrReplace(sh));
					conn.Commit();
				}
				// True means only that no SQLiteException was thrown, not that any row changed.
				return true;
			}
			catch (SQLiteException ex)
			{
				Logging.SaveException(ex);
				return false;
			}
		}

		public static bool DeleteByUserId(int userId)
		{
			var userIds = new List<int>();
			userIds.Add(userId);
			return DeleteByUserId(userIds);
		}

		public static bool DeleteByUserId(List<int> userIds)
		{
			try
			{
				// BaseDAL's IdListToParameterList builds the IN list text, which is spliced into
				// the SQL string rather than bound as parameters.
				var sql = string.Format(
					@"DELETE
                                            FROM  StockHolding
                                            WHERE UserId IN ({0})",
					IdListToParameterList(userIds)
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
					conn.DeleteAll<StockHoldingDTO>();
				}
				return true;
			}
			catch (SQLiteException ex)
			{
				Logging.SaveException(ex);
				return false;
			}
		}

		public static List<int> GetStockIdsWhichRequireInfo()
		{

			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{

					// Finds stock ids that holdings point to but that have no Stock row, each id
					// once. For example, holdings for stock 7 twice and stock 9 once, with only 9
					// in Stock, give [7]. The alias Value lets each row map onto
					// SingleGenericValue<int>. On failure this returns null, which differs from
					// the empty list returned when nothing is missing.
					return
						conn.Query<SingleGenericValue<int>>(
							" SELECT  DISTINCT StockId AS Value\r\n                                        FROM    StockHolding sh\r\n                                        WHERE   NOT EXISTS (SELECT  'x'\r\n                                                            FROM    Stock s\r\n                                                            WHERE   s.Id = sh.StockId)").Select(v=>v.Value).ToList();
				}
			}
			catch (SQLiteException ex)
			{
				Logging.SaveException(ex);
				return null;
			}
		}

		public static StockHoldingDTO FindByStockId(int userId, int stockId)
		{
			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					// No match yields null. More than one match makes SingleOrDefault throw an
					// InvalidOperationException, which the SQLiteException handler below does not
					// catch.
					return
						conn.Table<StockHoldingDTO>()
							.SingleOrDefault(
								sh => sh.UserId == userId && sh.StockId == stockId);
				}
			}
			catch (SQLiteException ex)
			{
				Logging.SaveException(ex);
				return null;
			}
		}
	}
}

/*
 * Stores store areas in the local SQLite database. It can save them in batches, delete one by id
 * or all at once, look one up by id, and list areas that no published question refers to. Each
 * call opens its own connection. A SQLiteException is logged and becomes false or null.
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
	public class StoreAreaDAL : BaseDAL
	{
		public static bool InsertOrUpdate(StoreAreaDTO storeArea)
		{
			var storeAreas = new List<StoreAreaDTO> {storeArea};
			return InsertOrUpdate(storeAreas);
		}

		public static bool InsertOrUpdate(List<StoreAreaDTO> storeAreas)
		{
			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					conn.BeginTransaction();
					// Inside one transaction, each area replaces any stored row with the same key.
					storeAreas.ForEach(sa => conn.InsertOrReplace(sa));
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

		public static bool Delete(int id)
		{
			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					// Deletes by primary key; an id with no row still returns true.
					conn.Delete<StoreAreaDTO>(id);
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
					conn.DeleteAll<StoreAreaDTO>();
				}
				return true;
			}
			catch (SQLiteException ex)
			{
				Logging.SaveException(ex);
				return false;
			}
		}

		public static StoreAreaDTO FindById(int id)
		{
			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					// More than one match throws an InvalidOperationException that is not caught
					// here; no match gives null.
					return conn.Table<StoreAreaDTO>().SingleOrDefault(sa => sa.Id == id);
				}
			}
			catch (SQLiteException ex)
			{
				Logging.SaveException(ex);
				return null;
			}
		}

		public static List<StoreAreaDTO> FindUnusedStoreAreas()
		{
			try
			{
				using (var conn = new SQLiteConnection(IO.DatabaseFilePath, false))
				{
					// The IS NOT NULL filter matters: if the subquery returned a NULL, NOT IN
					// would match no rows and every area would look used. Only Id and Description
					// are read, so other properties of the returned objects keep their defaults.
					return conn.Query<StoreAreaDTO>(
						@"SELECT Id,
                                              Description
                                       FROM   StoreArea
                                       WHERE Id NOT IN (
                                            SELECT StoreAreaId
                                            FROM PublishedQuestion
                                            WHERE StoreAreaId IS NOT NULL
                                       )");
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

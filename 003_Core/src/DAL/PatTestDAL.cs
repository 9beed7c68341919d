/*
 * Stores, re-keys, deletes and reads PatTest rows through sqlite-net, opening a fresh connection
 * on DatabaseFilePath for each call and disposing it before returning. Single-item overloads wrap
 * their argument in a one-element list and hand it to the list overload. A SQLiteException is
 * logged and turned into false for writes or null for reads, so callers check the return value.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
	public class PatTestDAL : BaseDAL
	{
		#region Write Methods

		public static bool InsertOrUpdate(PatTestDTO patTest)
		{
			List<PatTestDTO> list = new List<PatTestDTO>();
			list.Add(patTest);
			return InsertOrUpdate(list);
		}

		public static bool InsertOrUpdate(List<PatTestDTO> patTests)
		{
			try
			{
				using (SQLiteConnection conn = new SQLiteConnection(DatabaseFilePath))
				{
					// The whole batch runs in one transaction; if InsertOrReplace throws, Commit
					// is never reached and the batch is not committed.
					conn.BeginTransaction();

					patTests.ForEach(pt =>
					{
						// InsertOrReplace overwrites any existing row with the same primary key
						// instead of failing on duplicates.
						conn.InsertOrReplace(pt);
					});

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

		public static bool UpdateTaskIds(int oldTaskId, int newTaskId)
		{
			try
			{
				using (SQLiteConnection conn = new SQLiteConnection(DatabaseFilePath))
				{
					// Moves every PatTest row from oldTaskId to newTaskId, e.g. rows with TaskId 7
					// become 12; when no row matches, nothing changes and true is still returned.
					conn.Execute(@"UPDATE  PatTest
                                       SET     TaskId = ?
                                       WHERE   TaskId = ?", newTaskId, oldTaskId);
				}

				return true;
			}
			catch (SQLiteException ex)
			{
				Logging.SaveException(ex);
				return false;
			}
		}

		public static bool Delete(int taskId)
		{
			List<int> taskIdList = new List<int>();
			taskIdList.Add(taskId);
			return Delete(taskIdList);
		}

		public static bool Delete(List<int> taskIds)
		{
			try
			{
				string paramList = IdListToParameterList(taskIds);

				string sql =
					string.Format(@"DELETE
                                            FROM  PatTest
                                            WHERE TaskId IN ({0})", paramList);

				using (SQLiteConnection conn = new SQLiteConnection(DatabaseFilePath))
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
				using (SQLiteConnection conn = new SQLiteConnection(DatabaseFilePath))
				{
					conn.DeleteAll<PatTestDTO>();
				}

				return true;
			}
			catch (SQLiteException ex)
			{
				Logging.SaveException(ex);
				return false;
			}
		}
		#endregion

		#region Read Methods

		public static PatTestDTO FindByTaskId(int taskId)
		{
			try
			{
				using (SQLiteConnection conn = new SQLiteConnection(DatabaseFilePath))
				{
					// SingleOrDefault runs inside the using block so the query executes before the
					// connection closes; it gives null when no row has the TaskId and throws
					// InvalidOperationException, which is not caught here, when several do.
					return conn.Table<PatTestDTO>().SingleOrDefault(pt => pt.TaskId == taskId);
				}
			}
			catch (SQLiteException ex)
			{
				Logging.SaveException(ex);
				return null;
			}
		}
		#endregion
	}
}

/*
 * Writes, deletes and reads PhotoTask rows matched on TaskId through sqlite-net, each call on its
 * own connection to DatabaseFilePath. Single-id and single-item overloads build one-element lists
 * and delegate to the list overloads. A SQLiteException is logged and reported as false or null;
 * other exceptions reach the caller.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
	public partial class PhotoTaskDAL : BaseDAL
	{
		#region Write Methods

		public static bool DeleteById(int id)
		{
			List<int> ids = new List<int>();
			ids.Add(id);
			return DeleteById(ids);
		}

		public static bool DeleteById(List<int> ids)
		{
			try
			{
				string paramList = IdListToParameterList(ids);

				// Rows are matched on the TaskId column, with the IN list taken from the text
				// IdListToParameterList returns for ids.
				string sql =
					string.Format(@"DELETE
                                            FROM  PhotoTask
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
					conn.DeleteAll<PhotoTaskDTO>();
				}

				return true;
			}
			catch (SQLiteException ex)
			{
				Logging.SaveException(ex);
				return false;
			}
		}

		public static bool InsertOrUpdate(PhotoTaskDTO photoTask)
		{
			List<PhotoTaskDTO> list = new List<PhotoTaskDTO>();
			list.Add(photoTask);
			return InsertOrUpdate(list);
		}

		public static bool InsertOrUpdate(List<PhotoTaskDTO> photoTasks)
		{
			try
			{
				using (SQLiteConnection conn = new SQLiteConnection(DatabaseFilePath))
				{
					// One transaction covers the batch; an exception from InsertOrReplace skips
					// Commit, and only a SQLiteException is logged and turned into false.
					conn.BeginTransaction();

					photoTasks.ForEach(pt =>
					{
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
		#endregion

		#region Read Methods

		public static PhotoTaskDTO FindById(int taskId)
		{
			// The null-conditional passes on null when the list lookup logged an error;
			// SingleOrDefault also gives null for no match and throws if several rows share the
			// TaskId.
			return FindById(new List<int>() { taskId })?.SingleOrDefault();
		}

		public static List<PhotoTaskDTO> FindById(List<int> taskIds)
		{
			try
			{
				string sql =
					string.Format(@"SELECT *
                                            FROM  PhotoTask
                                            WHERE TaskId IN ({0})", IdListToParameterList(taskIds));

				using (SQLiteConnection conn = new SQLiteConnection(DatabaseFilePath))
				{
					// Query runs at once and returns a filled list, so the result is usable after
					// the connection is disposed.
					return conn.Query<PhotoTaskDTO>(sql);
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

/*
 * Keeps the Project table in step with jobs and tasks: upserts in one transaction, removes
 * projects that no Job row references, and reads projects by id, in full, or through a task's job.
 * Each method opens and disposes its own SQLite connection on DatabaseFilePath. The single-item
 * InsertOrUpdate wraps its argument in a list and delegates. A SQLiteException is logged and
 * becomes false or null; other exceptions reach the caller.
 */
using System.Collections.Generic;
using System.Linq;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using SQLite;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
	public class ProjectDAL : BaseDAL
	{
		#region Write Methods

		public static bool InsertOrUpdate(ProjectDTO project)
		{
			List<ProjectDTO> list = new List<ProjectDTO>();
			list.Add(project);
			return InsertOrUpdate(list);
		}

		public static bool InsertOrUpdate(List<ProjectDTO> projects)
		{
			try
			{
				using (SQLiteConnection conn = new SQLiteConnection(DatabaseFilePath))
				{
					// Commit runs only after every InsertOrReplace succeeds; a SQLiteException
					// part-way leaves the batch uncommitted and the method returns false.
					conn.BeginTransaction();

					projects.ForEach(p =>
					{
						conn.InsertOrReplace(p);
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

        /// <summary>
        /// This method removes all of the projects that do not have a corresponding job
        /// </summary>
        public static bool DeleteUnusedProjects()
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(DatabaseFilePath))
                {
                    // A project is kept only while some Job row has its Id as ProjectId; if any
                    // Job.ProjectId is NULL, NOT IN yields no true result and no project is
                    // deleted.
                    conn.Execute(@"DELETE
                                       FROM Project
                                       WHERE Id NOT IN (SELECT DISTINCT ProjectId
                                                        FROM Job)");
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
					conn.DeleteAll<ProjectDTO>();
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

		public static List<ProjectDTO> GetProjects()
		{
			try
			{
				using (SQLiteConnection conn = new SQLiteConnection(DatabaseFilePath))
				{
					// ToList runs the lazy table query while the connection is still open, so the
					// returned list does not depend on it.
					List<ProjectDTO> projects = conn.Table<ProjectDTO>().ToList();
					return projects;
				}
			}
			catch (SQLiteException ex)
			{
				Logging.SaveException(ex);
				return null;
			}
		}

		public static ProjectDTO FindById(int id)
		{
			try
			{
				using (SQLiteConnection conn = new SQLiteConnection(DatabaseFilePath))
				{
					// SingleOrDefault executes before the connection is disposed, returning null
					// for an unknown id.
					return conn.Table<ProjectDTO>().SingleOrDefault(p => p.Id == id);
				}
			}
			catch (SQLiteException ex)
			{
				Logging.SaveException(ex);
				return null;
			}
		}

		public static ProjectDTO FindByTaskId(int taskId)
		{
			try
			{
				using (SQLiteConnection conn = new SQLiteConnection(DatabaseFilePath))
				{
					// Walks Task to Job to Project, so a task id with no matching job or project
					// gives null; only the listed columns are filled, other ProjectDTO properties
					// keep their defaults, and more than one joined row makes SingleOrDefault
					// throw.
					return 
						conn.Query<ProjectDTO>(
							@"SELECT p.Id,
                                              p.Code,
                                              p.ClientId,
                                              p.MinimumCommentLength,
                                              p.PhotoWidth,
                                              p.PhotoHeight,
                                              p.ProjectManager,
                                              p.ProjectManagerPhoneNumber,
                                              p.JobStartPrompt
                                       FROM Project p
                                       INNER JOIN Job j ON p.Id = j.ProjectId
                                       INNER JOIN Task t ON j.Id = t.JobId
                                       WHERE t.Id = ?", 
								   taskId).SingleOrDefault();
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

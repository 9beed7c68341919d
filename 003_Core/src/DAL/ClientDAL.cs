using System;
using System.Collections.Generic;
using System.Linq;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using SQLite;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    /// <summary>Database access layer for clients</summary>
    public partial class ClientDAL : BaseDAL
    {
        /// <summary>Saves a client, or if it exists, updates their details</summary>
        /// <param name="client">the client</param>
        /// <returns>If it was successful or not</returns>
        public static bool InsertOrUpdate(ClientDTO client)
        {
            List<ClientDTO> temp = new List<ClientDTO>();
            temp.Add(client);

            return InsertOrUpdate(temp);
        }

        /// <summary>Saves a list of clients, or if they exist, updates their details</summary>
        /// <param name="clients">the client</param>
        /// <returns>If it was successful or not</returns>
        public static bool InsertOrUpdate(List<ClientDTO> clients)
        {
            try
            {
                // These methods open their own connection instead of using ActionQuery. Only
                // SQLiteException is caught, so any other exception reaches the caller. The false
                // argument is ignored, and dates are still stored as ticks.
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    conn.BeginTransaction();
                    clients.ForEach(c => conn.InsertOrReplace(c));
                    // If an InsertOrReplace throws, Commit is skipped, so none of the batch is
                    // committed.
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

        /// <summary>Deletes a client</summary>
        /// <param name="clientId">The id of the client</param>
        /// <returns>If delete was successful</returns>
        public static bool DeleteByClientId(Int32 clientId)
        {
            List<Int32> temp = new List<Int32>();
            temp.Add(clientId);

            return DeleteByClientId(temp);
        }

        /// <summary>Deletes client</summary>
        /// <param name="clientIds">list of client ids to delete</param>
        /// <returns>If delete was successful</returns>
        public static bool DeleteByClientId(List<Int32> clientIds)
        {
            try
            {
                // The ids are inlined in the SQL text and all go into one statement, unlike
                // ChunkDeletes. An empty list gives "IN ()".
                string sql = string.Format(@"DELETE
                                            FROM  Client
                                            WHERE Id IN ({0})", IdListToParameterList(clientIds));

                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // There is no transaction here. SQLite applies the single statement as a
                    // whole.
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

        /// <summary>Deletes all clients</summary>
        /// <returns>If delete was successful</returns>
        public static bool DeleteAll()
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // This deletes every row in the client table. A true result does not mean any
                    // rows existed.
                    conn.DeleteAll<ClientDTO>();
                }

                return true;
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        /// <summary>Finds a client by a Task</summary>
        /// <param name="taskId">Id of the Task</param>
        /// <returns>the client or null</returns>
        public static ClientDTO FindByTaskId(Int32 taskId)
        {
            // Returns null on a database error or when nothing matches. More than one client for
            // the task throws InvalidOperationException, which is not caught here.
            return FindByTaskId(new[] { taskId })?.SingleOrDefault();
        }

        /// <summary>Finds the clients by a Task</summary>
        /// <param name="taskIds">The IDs of the Tasks</param>
        /// <returns>The clients</returns>
        public static List<ClientDTO> FindByTaskId(IEnumerable<Int32> taskIds)
        {
            try
            {
                // DISTINCT collapses the same client when it is reached through several jobs or
                // projects.
                String sql = String.Format(@"SELECT  DISTINCT
                                                    c.Id,
                                                    c.Name
                                            FROM  Client c
                                            INNER JOIN Project p ON c.Id = p.ClientId
                                            INNER JOIN Job j ON p.Id = j.ProjectId
                                            INNER JOIN Task t ON j.Id = t.JobId
                                            WHERE t.Id IN ({0})", IdListToParameterList(taskIds));

                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    return conn.Query<ClientDTO>(sql);
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        /// <summary>Finds a client by their ID</summary>
        /// <param name="clientId">The id of the client</param>
        /// <returns>the client or null</returns>
        public static ClientDTO FindById(Int32 clientId)
        {
            // Returns null on an error or when nothing matches. A repeated Id would throw
            // InvalidOperationException outside the try.
            return FindById(new[] { clientId })?.SingleOrDefault();
        }

        /// <summary>Finds the clients by their IDs</summary>
        /// <param name="clientIds">The ids of the clients</param>
        /// <returns>The clients</returns>
        public static List<ClientDTO> FindById(IEnumerable<Int32> clientIds)
        {
            try
            {
                String sql = String.Format(@"SELECT  c.Id,
                                                    c.Name
                                            FROM  Client c
                                            WHERE c.Id IN ({0})", IdListToParameterList(clientIds));

                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    return conn.Query<ClientDTO>(sql);
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        /// <summary>Finds the clients by user ID</summary>
        /// <param name="userId">The IDs of the user</param>
        /// <returns>The clients</returns>
        public static List<ClientDTO> FindByUserId(Int32 userId)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // The single argument binds to @userId by position. A client appears once even
                    // when the user has several of its projects or jobs.
                    return conn.Query<ClientDTO>(@" SELECT  DISTINCT
                                                c.Id,
                                                c.Name
                                        FROM    Client c
                                        INNER JOIN Project p ON c.Id = p.ClientId
                                        INNER JOIN Job j ON p.Id = j.ProjectId
                                        WHERE   j.AssignedToUserId = @userId", userId);
                }
            }
            catch (SQLiteException ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        /// <summary>Finds the clients who are unused</summary>
        /// <returns>The clients</returns>
        public static List<ClientDTO> FindUnused()
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(IO.DatabaseFilePath, false))
                {
                    // Returns clients with no Project row. If any Project.ClientId is NULL, NOT IN
                    // matches nothing and the list is empty.
                    return conn.Query<ClientDTO>(@"SELECT  c.Id,
                                               c.Name
                                       FROM    Client c
                                       WHERE c.Id NOT IN (SELECT DISTINCT p.ClientId
                                                          FROM Project p)");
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

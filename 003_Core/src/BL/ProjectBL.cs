/*
 * Static pass-through methods hand project saves and lookups to ProjectDAL with no logic of their
 * own. Saving one project wraps it in a one-element list, so both save overloads end in the same
 * list-based ProjectDAL call.
 */
using RalviNia.Pda.Sidekick.Core.DAL;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using System.Collections.Generic;

namespace RalviNia.Pda.Sidekick.Core.BL
{
    public class ProjectBL
    {
        public static bool InsertOrUpdate(ProjectDTO project)
        {
            var projects = new List<ProjectDTO>();
            projects.Add(project);
            return InsertOrUpdate(projects);
        }
        public static bool InsertOrUpdate(List<ProjectDTO> projects)
        {
            return ProjectDAL.InsertOrUpdate(projects);
        }
        public static ProjectDTO FindById(int id)
        {
            return ProjectDAL.FindById(id);
        }

        public static ProjectDTO FindByTaskId(int taskId)
        {
            return ProjectDAL.FindByTaskId(taskId);
        }

        /// <summary>
        /// Returns ProjectDAL.GetProjects's result as is, without materializing it here.
        /// </summary>
        public static IEnumerable<ProjectDTO> GetAll()
        {
            return ProjectDAL.GetProjects();
        }
    }
}

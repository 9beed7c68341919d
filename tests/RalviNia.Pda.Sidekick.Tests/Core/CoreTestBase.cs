/*
 * Base class for the Core tests. Its constructor prepares the database through GeneralBL.Setup and
 * seeds the shared client, project and outlet. Its helpers then write further rows: Add goes
 * straight through SQLite-net, while AddTaskFile goes through TaskBL.InsertOrUpdate. All of this
 * lives in one database file, so the tests depend on running one at a time.
 */
using System;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL;
using SQLite;

namespace RalviNia.Pda.Sidekick.Tests.Core
{
    /// <summary>
    /// Each test starts on a fresh database made by GeneralBL.Setup(), holding engineer 7's client "Acme" (1),
    /// project 10 and outlet 100; the helpers add the rows a test needs.
    /// </summary>
    public abstract class CoreTestBase
    {
        /// <summary>
        /// Ids shared by every Core test. Other ids used in tests, such as user 8 or client 2,
        /// differ from these so that finders scoped to them must leave those rows out.
        /// </summary>
        protected const int UserId = 7, ClientId = 1, ProjectId = 10, OutletId = 100, QuestionnaireId = 50;

        protected CoreTestBase()
        {
            // Setup runs first so that the seeded rows land in the database it prepares.
            GeneralBL.Setup();
            Add(new ClientDTO { Id = ClientId, Name = "Acme" },
                new ProjectDTO { Id = ProjectId, ClientId = ClientId, Code = "P10" },
                new OutletDTO { Id = OutletId, ClientId = ClientId, Name = "Shop", PostCode = "AB1 2CD" });
        }

        protected static void Add(params object[] rows)
        {
            // The second SQLite-net constructor argument is storeDateTimeAsTicks. Dates written
            // here are stored as ticks and must read back equal through the app's own queries, as
            // the view tests check.
            using (var conn = new SQLiteConnection(IO.DatabaseFilePath, true))
            {
                foreach (var row in rows)
                {
                    // InsertOrReplace overwrites any row with the same primary key, so a helper
                    // can replace a seeded row by reusing its id.
                    conn.InsertOrReplace(row);
                }
            }
        }

        protected static JobDTO AddJob(int id, JobBL.JobStatus status, int outletId = OutletId, int userId = UserId)
        {
            // The job is required tomorrow and scheduled today. Tests that need other values
            // change the returned object and save it again through JobBL.InsertOrUpdate.
            var job = new JobDTO
            {
                Id = id, AssignedToUserId = userId, OutletId = outletId, ProjectId = ProjectId, StatusId = (int)status, TypeId = 1,
                RequiredDate = DateTime.Today.AddDays(1), ScheduledDate = DateTime.Today, EngineerComments = string.Empty, ServiceLevelTypeId = 1
            };
            Add(job);
            return job;
        }

        protected static TaskDTO AddTask(int id, int jobId, TaskBL.TaskType type, int ordinal, bool started = false)
        {
            // Started is set to now only when requested. The text fields are empty strings rather
            // than null.
            var task = new TaskDTO
            {
                Id = id, JobId = jobId, TypeId = (int)type, Ordinal = ordinal, Instructions = string.Empty,
                EngineerComments = string.Empty, XmlFromPda = string.Empty, Started = started ? DateTime.Now : (DateTime?)null
            };
            Add(task);
            return task;
        }

        protected static TaskFileDTO AddTaskFile(int taskId, TaskBL.TaskFileType type)
        {
            // Saved through TaskBL rather than Add, so the returned object is the one the business
            // layer wrote; later tests update that same object.
            var file = new TaskFileDTO { TaskId = taskId, TaskFileTypeId = (int)type, FileName = "f.jpg", EngineerComments = "a" };
            TaskBL.InsertOrUpdate(file);
            return file;
        }

        /// <summary>
        /// Questionnaire 50 (version 1) on the task: 501 yes/no skipping to 503 on yes, 502, 503 always skipping to 505, 504, 505.
        /// </summary>
        protected static void AddQuestionnaire(int taskId)
        {
            // The instance id is the task id plus 1000, so task 2 gets instance 1002, which the
            // Answer helper in QuestionnaireAndUserTests uses.
            Add(new PublishedQuestionnaireDTO { Id = QuestionnaireId, Version = 1, Name = "Survey" },
                new TaskQuestionnaireDTO { TaskId = taskId, InstanceId = taskId + 1000, QuestionnaireId = QuestionnaireId, Version = 1 });
            for (var i = 1; i <= 5; i++)
            {
                // Question 1 is Boolean, with SkipId 503 and SkipCondition true. Question 3 has
                // SkipId 505 and no condition. The others are strings with no skip.
                Add(new PublishedQuestionDTO
                {
                    Id = 500 + i, Version = 1, QuestionnaireId = QuestionnaireId, Ordinal = i, Text = "Q" + i,
                    AnswerTypeId = (int)(i == 1 ? QuestionnaireBL.AnswerType.Boolean : QuestionnaireBL.AnswerType.String),
                    SkipId = i == 1 ? 503 : i == 3 ? 505 : (int?)null, SkipCondition = i == 1 ? true : (bool?)null
                });
            }
        }
    }
}

// Stands in for the Scalar web service (scalar.asmx): each web method the app calls, answered from the data file
// and keeping what the app uploads.
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using RalviNia.Pda.Sidekick.Core.Service;

namespace ScalarService
{
    public class ScalarWebService : IScalar
    {
        private const int ReleasedStatus = 3;

        private readonly ScalarStore _store;

        public ScalarWebService(ScalarStore store)
        {
            _store = store;
        }

        private ScalarData Data => _store.Data;

        /// <summary>The user with these details; a fault when they do not match. Logs the call.</summary>
        private ScalarUser User(string username, string hashedPassword, string detail = "", [CallerMemberName] string call = null)
        {
            var user = _store.FindUser(username, hashedPassword);
            _store.Log(call, username, user == null ? "refused: username and password do not match" : detail);
            return user ?? throw new FaultException("The username and password did not match.");
        }

        private JobPDA[] ReleasedJobs(ScalarUser user)
        {
            return Data.Jobs.Where(j => j.AssignedToUserId == user.Id && j.JobStatusId == ReleasedStatus).ToArray();
        }

        private int[] ReleasedTaskIds(ScalarUser user)
        {
            var jobIds = ReleasedJobs(user).Select(j => j.JobId).ToList();
            return Data.Tasks.Where(t => jobIds.Contains(t.JobId)).Select(t => t.Id).ToArray();
        }

        #region Download

        public UserPDA Authenticate(string username, string hashedPassword)
        {
            var user = _store.FindUser(username, hashedPassword);
            _store.Log(nameof(Authenticate), username, user == null ? "refused" : "accepted");
            return user == null ? null : new UserPDA { Id = user.Id, Username = user.Username, Password = user.Password };
        }

        public UserConfigurationPDA[] GetUserConfiguration(string username, string hashedPassword)
        {
            var user = User(username, hashedPassword);
            return Data.Configuration.Where(c => c.UserId == user.Id).ToArray();
        }

        public JobPDA[] GetReleasedJobs(string username, string hashedPassword)
        {
            return ReleasedJobs(User(username, hashedPassword));
        }

        public int GetReleasedJobCount(string username, string hashedPassword)
        {
            return ReleasedJobs(User(username, hashedPassword)).Length;
        }

        public JobPDA[] DownloadJobInformation(string username, string hashedPassword, int[] jobIds)
        {
            User(username, hashedPassword, string.Join(",", jobIds));
            return Data.Jobs.Where(j => jobIds.Contains(j.JobId)).ToArray();
        }

        public TaskPDA[] GetReleasedTasks(string username, string hashedPassword)
        {
            var taskIds = ReleasedTaskIds(User(username, hashedPassword));
            return Data.Tasks.Where(t => taskIds.Contains(t.Id)).ToArray();
        }

        public PhotoTaskPDA[] GetReleasedPhotoTasks(string username, string hashedPassword)
        {
            var taskIds = ReleasedTaskIds(User(username, hashedPassword));
            return Data.PhotoTasks.Where(p => taskIds.Contains(p.TaskId)).ToArray();
        }

        public TaskStockPDA[] GetReleasedTaskStockItems(string username, string hashedPassword)
        {
            var taskIds = ReleasedTaskIds(User(username, hashedPassword));
            return Data.TaskStock.Where(s => taskIds.Contains(s.TaskId)).ToArray();
        }

        public TaskQuestionnairePDA[] GetReleasedTaskQuestionnaires(string username, string hashedPassword)
        {
            var taskIds = ReleasedTaskIds(User(username, hashedPassword));
            return Data.TaskQuestionnaires.Where(q => taskIds.Contains(q.TaskId)).ToArray();
        }

        public ProjectPDA[] GetProjectInformation(string username, string hashedPassword, int[] projectIds)
        {
            User(username, hashedPassword, string.Join(",", projectIds));
            return Data.Projects.Where(p => projectIds.Contains(p.Id)).ToArray();
        }

        public QuestionnairePDA GetQuestionnaire(string username, string hashedPassword, int questionnaireId, int version)
        {
            User(username, hashedPassword, $"{questionnaireId} v{version}");
            return Data.Questionnaires.FirstOrDefault(q => q.Id == questionnaireId && q.Version == version);
        }

        public QuestionPrePopulationPDA[] FindQuestionPrePopulation(string username, string hashedPassword, int[] taskIds)
        {
            User(username, hashedPassword, string.Join(",", taskIds));
            var instanceIds = Data.TaskQuestionnaires.Where(q => taskIds.Contains(q.TaskId)).Select(q => q.InstanceId).ToList();
            return Data.PrePopulation.Where(p => instanceIds.Contains(p.QuestionnaireInstanceId)).ToArray();
        }

        public ClientInformationPDA GetClientInformation(string username, string hashedPassword, int clientId)
        {
            User(username, hashedPassword, clientId.ToString());
            return Data.Clients.FirstOrDefault(c => c.Id == clientId);
        }

        public StockInformationPDA FindStockInformation(string username, string hashedPassword, int[] stockIds)
        {
            User(username, hashedPassword, string.Join(",", stockIds));
            var information = Data.Clients.Select(c => c.StockInformation).ToList();
            var stock = information.SelectMany(i => i.Stock).Where(s => stockIds.Contains(s.Id)).ToArray();
            return new StockInformationPDA
                       {
                           Stock = stock,
                           Category = information.SelectMany(i => i.Category).Where(c => stock.Any(s => s.CategoryId == c.Id)).ToArray(),
                           KitDefinition = information.SelectMany(i => i.KitDefinition).Where(k => stockIds.Contains(k.KitStockId)).ToArray()
                       };
        }

        public StockHoldingPDA[] GetStockHolding(string username, string hashedPassword)
        {
            return User(username, hashedPassword).StockHolding.ToArray();
        }

        public ITLOutletPDA[] DownloadItlOutletInformation(string username, string hashedPassword, int[] outletIds)
        {
            User(username, hashedPassword, string.Join(",", outletIds));
            return Data.ItlOutlets.Where(o => outletIds.Contains(o.OutletId)).ToArray();
        }

        public int EngineerStockItemsInNegative(string username, string hashedPassword)
        {
            return User(username, hashedPassword).StockHolding.Count(h => h.UsableQuantity < 0);
        }

        public int EngineerPendingPicks(string username, string hashedPassword)
        {
            var user = User(username, hashedPassword);
            return Data.Picks.Count(p => p.UserId == user.Id && !p.Delivered);
        }

        public SystemTimePDA DownloadServerTime(int userId, DateTime deviceTime)
        {
            _store.Log(nameof(DownloadServerTime), userId.ToString(), $"device time {deviceTime:s}");
            return new SystemTimePDA { Date = DateTime.Now };
        }

        public TimingEntryPda[] EngineerRecentClocking(string username, string hashedPassword, int numberOfDays, DateTime now)
        {
            var user = User(username, hashedPassword, $"{numberOfDays} days to {now:s}");
            return Data.Clockings.Where(c => c.UserId == user.Id && c.Moment >= now.AddDays(-numberOfDays)).ToArray();
        }

        public CurrentVersionPDA DownloadLatestVersionInfoForApplication(string username, string hashedPassword, int applicationId)
        {
            User(username, hashedPassword, applicationId.ToString());
            var version = Data.Versions.FirstOrDefault(v => v.ApplicationId == applicationId);
            return version == null ? null : new CurrentVersionPDA { Major = version.Major, Minor = version.Minor, Build = version.Build, Url = version.Url };
        }

        #endregion

        #region Upload

        public int PrepareAdditionalTask(string username, string hashedPassword, int jobId, int taskTypeId)
        {
            var user = User(username, hashedPassword, $"job {jobId} type {taskTypeId}");
            if (!Data.Jobs.Any(j => j.JobId == jobId && j.AssignedToUserId == user.Id))
            {
                return 0;
            }

            var jobTasks = Data.Tasks.Where(t => t.JobId == jobId).ToList();
            var task = new TaskPDA
                           {
                               Id = Data.Tasks.Max(t => t.Id) + 1,
                               JobId = jobId,
                               TypeId = taskTypeId,
                               Ordinal = jobTasks.Count == 0 ? 1 : jobTasks.Max(t => t.Ordinal) + 1,
                               Instructions = string.Empty
                           };
            Data.Tasks.Add(task);
            _store.Save();
            return task.Id;
        }

        public string DownloadNextTaskFileName(string username, string hashedPassword, int taskId, int taskTypeTypeId)
        {
            User(username, hashedPassword, $"task {taskId} type {taskTypeTypeId}");
            var task = Data.Tasks.FirstOrDefault(t => t.Id == taskId);
            if (task == null)
            {
                return string.Empty;
            }

            var prefix = $"{task.JobId}_{taskId}_{taskTypeTypeId}_";
            var folder = Path.Combine(_store.OutFolder, "taskfiles");
            var count = Directory.Exists(folder) ? Directory.GetFiles(folder, prefix + "*").Length : 0;
            return $"{prefix}{count + 1}.jpg";
        }

        public ScalarResult UploadTaskFileData(string username, string hashedPassword, int taskId, int taskTypeTypeId, byte[] fileData,
                                               string engineerComments, long offset, string filename, bool lastSegment)
        {
            User(username, hashedPassword, $"task {taskId} type {taskTypeTypeId} {filename} at {offset} +{fileData.Length} last {lastSegment} comments '{engineerComments}'");
            _store.WriteChunk("taskfiles", filename, offset, fileData);
            return new ScalarResult { ResultCode = RequestStatus.Success };
        }

        public ScalarResult UploadDatabase(string username, string hashedPassword, int userId, byte[] fileData, long offset,
                                           string identifier, bool lastSegment)
        {
            User(username, hashedPassword, $"user {userId} {identifier} at {offset} +{fileData.Length} last {lastSegment}");
            _store.WriteChunk("database", $"{userId}_{identifier}.db", offset, fileData);
            return new ScalarResult { ResultCode = RequestStatus.Success };
        }

        public RequestStatus UploadJob(string username, string hashedPassword, JobUploadPDA upload, string version)
        {
            var user = User(username, hashedPassword, $"job {upload.Id} status {upload.JobStatusId} tasks {upload.Tasks?.Length} version {version}");
            var job = Data.Jobs.FirstOrDefault(j => j.JobId == upload.Id && j.AssignedToUserId == user.Id);
            if (job == null)
            {
                return RequestStatus.Fail;
            }

            _store.Keep("jobs", upload);
            job.JobStatusId = upload.JobStatusId;
            _store.Save();
            return RequestStatus.Success;
        }

        public bool SaveUserLocation(string username, string hashedPassword, UserLocationPDA[] history)
        {
            var user = User(username, hashedPassword, $"{history.Length} locations");
            foreach (var location in history)
            {
                _store.Keep("locations", new { UserId = user.Id, Location = location });
            }

            return true;
        }

        public bool UploadClockings(string username, string hashedPassword, TimingEntryPda[] entries)
        {
            User(username, hashedPassword, $"{entries.Length} clockings");
            Data.Clockings.AddRange(entries);
            _store.Save();
            return true;
        }

        public void UploadDeviceInfo(string username, string hashedPassword, DeviceInfoPDA info)
        {
            var user = User(username, hashedPassword, $"{info.Manufacturer} {info.Model}");
            _store.Keep("devices", new { UserId = user.Id, Device = info });
        }

        #endregion
    }
}

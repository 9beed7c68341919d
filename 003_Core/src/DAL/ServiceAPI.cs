/*
 * Typed client for the server's REST endpoints, built on BaseServiceAPI with a username and hashed
 * password. Every method wraps one GetData, PostData or PatchData call in a delegate and awaits it
 * through MakeRequest. GET methods return the typed result directly. POST methods receive a string
 * body, which is either parsed as an integer or deserialized from JSON with Newtonsoft. PATCH
 * methods discard the body and return true. The only state added here is UserId, which only
 * GetStockHolding reads.
 */
using RalviNia.Pda.Sidekick.Common.DAL;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Common.TransferObjects.Upload;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    public class ServiceAPI : BaseServiceAPI
    {
        /// <summary>
        /// Zero means no user was given; GetStockHolding refuses to run in that case.
        /// </summary>
        private int UserId { get; set; }

        /// <summary>
        /// Uses userId 0, so instances built this way cannot call GetStockHolding.
        /// </summary>
        public ServiceAPI(string username, string hashedPassword)
            : this(0, username, hashedPassword)
        {
        }

        public ServiceAPI(int userId, string username, string hashedPassword)
            : base(username, hashedPassword)
        {
            UserId = userId;
        }

        public async Task<UserDTO> GetUser()
        {
            // The request is handed over as an unstarted delegate so MakeRequest decides when to
            // start it. Every method in this class follows the same shape.
            Func<Task<UserDTO>> useCase = () =>
            {
                return GetData<UserDTO>("api/user");
            };

            return await MakeRequest(useCase);
        }

        public async Task<List<UserPdaConfigurationDTO>> GetConfiguration()
        {
            Func<Task<List<UserPdaConfigurationDTO>>> useCase = () =>
            {
                return GetData<List<UserPdaConfigurationDTO>>("api/configurationdata");
            };

            return await MakeRequest(useCase);
        }

        public async Task<List<JobInformationDTO>> GetReleasedJobs()
        {
            Func<Task<List<JobInformationDTO>>> useCase = () =>
            {
                return GetData<List<JobInformationDTO>>("api/jobs/released");
            };

            return await MakeRequest(useCase);
        }

        public async Task<int> GetReleasedJobCount()
        {
            Func<Task<int>> useCase = () =>
            {
                // The response body is deserialized straight to an int by GetData<int>.
                return GetData<int>("api/jobs/releasedcount");
            };

            return await MakeRequest(useCase);
        }

        public async Task<CurrentVersionDTO> GetApplicationCurrentVersion(int applicationId)
        {
            Func<Task<CurrentVersionDTO>> useCase = () =>
            {
                // The id becomes a path segment, e.g. 7 gives api/applications/7/currentversion.
                return GetData<CurrentVersionDTO>($"api/applications/{applicationId}/currentversion");
            };

            return await MakeRequest(useCase);
        }

        public async Task<List<TaskDTO>> GetReleasedTasks()
        {
            Func<Task<List<TaskDTO>>> useCase = () =>
            {
                return GetData<List<TaskDTO>>("api/tasks");
            };

            return await MakeRequest(useCase);
        }

        public async Task<List<PhotoTaskDTO>> GetReleasedPhotoTasks()
        {
            Func<Task<List<PhotoTaskDTO>>> useCase = () =>
            {
                return GetData<List<PhotoTaskDTO>>("api/tasks/photoconfiguration");
            };

            return await MakeRequest(useCase);
        }

        public async Task<List<TaskStockDTO>> GetReleasedStockTasks()
        {
            Func<Task<List<TaskStockDTO>>> useCase = () =>
            {
                return GetData<List<TaskStockDTO>>("api/tasks/stockconfiguration");
            };

            return await MakeRequest(useCase);
        }

        public async Task<int> GetNegativeStockCount()
        {
            Func<Task<int>> useCase = () =>
            {
                return GetData<int>("api/stock/negativestockcount");
            };

            return await MakeRequest(useCase);
        }

        public async Task<int> GetPendingPickCount()
        {
            Func<Task<int>> useCase = () =>
            {
                return GetData<int>("api/stock/PendingPickCount");
            };

            return await MakeRequest(useCase);
        }

        public async Task<List<ProjectDTO>> GetProjects(List<int> projectIds)
        {
            // Besides skipping a pointless request, this guard is needed because Aggregate without
            // a seed throws InvalidOperationException on an empty sequence.
            if (!projectIds.Any())
                return new List<ProjectDTO>();

            // Repeats the ids key once per id, e.g. [3, 8, 15] gives ids=3&ids=8&ids=15, so the
            // request is api/projects/?ids=3&ids=8&ids=15.
            string queryString = projectIds.Select(p => $"ids={p}").Aggregate((c, n) => $"{c}&{n}");
            Func<Task<List<ProjectDTO>>> useCase = () =>
            {
                return GetData<List<ProjectDTO>>($"api/projects/?{queryString}");
            };

            return await MakeRequest(useCase);
        }

        public async Task<List<TaskQuestionnaireDTO>> GetReleasedQuestionnaireTasks()
        {
            Func<Task<List<TaskQuestionnaireDTO>>> useCase = () =>
            {
                return GetData<List<TaskQuestionnaireDTO>>("api/tasks/questionnaireconfiguration");
            };

            return await MakeRequest(useCase);
        }

        public async Task<PublishedQuestionnaireDTO> GetQuestionnaire(int questionnaireId, int questionnaireVersion)
        {
            Func<Task<PublishedQuestionnaireDTO>> useCase = () =>
            {
                return GetData<PublishedQuestionnaireDTO>($"api/questionnaire/{questionnaireId}/{questionnaireVersion}");
            };

            return await MakeRequest(useCase);
        }

        public async Task<List<QuestionPrePopulationDTO>> GetReleasedQuestionnairePrePopulation()
        {
            Func<Task<List<QuestionPrePopulationDTO>>> useCase = () =>
            {
                return GetData<List<QuestionPrePopulationDTO>>("api/questionnaire/prepopulation");
            };

            return await MakeRequest(useCase);
        }

        public async Task<ClientDTO> GetClient(int clientId)
        {
            Func<Task<ClientDTO>> useCase = () =>
            {
                return GetData<ClientDTO>($"api/clients/{clientId}");
            };

            return await MakeRequest(useCase);
        }

        public async Task<StockInformationDTO> GetStock(List<int> stockIds)
        {
            // An empty id list returns an empty StockInformationDTO without calling the server,
            // and it keeps Aggregate from throwing on an empty sequence.
            if (!stockIds.Any())
                return new StockInformationDTO();

            // Builds the same repeated ids query string as GetProjects.
            string queryString = stockIds.Select(p => $"ids={p}").Aggregate((c, n) => $"{c}&{n}");
            Func<Task<StockInformationDTO>> useCase = () =>
            {
                return GetData<StockInformationDTO>($"api/stock/?{queryString}");
            };

            return await MakeRequest(useCase);
        }

        public async Task<List<StockHoldingDTO>> GetStockHolding()
        {
            // Only the three-argument constructor can set a non-zero UserId.
            if (this.UserId == 0)
                throw new ApplicationException("UserId needs to be set when calling this method.");

            Func<Task<List<StockHoldingDTO>>> useCase = () =>
            {
                return GetData<List<StockHoldingDTO>>("api/stock/stockholding");
            };

            var stockHoldings = await MakeRequest(useCase);

            // Stamps each returned holding with this instance's UserId, tying the list to the user
            // the client was built for.
            stockHoldings.ForEach(sh => sh.UserId = this.UserId);

            return stockHoldings;
        }

        public async Task<List<ItlOutletDTO>> GetItlOutletSearch(int searchId)
        {
            Func<Task<List<ItlOutletDTO>>> useCase = () =>
            {
                return GetData<List<ItlOutletDTO>>($"api/outlets/itl/{searchId}");
            };

            return await MakeRequest(useCase);
        }

        public async Task<List<JobInformationDTO>> GetJobSearch(int searchId)
        {
            Func<Task<List<JobInformationDTO>>> useCase = () =>
            {
                return GetData<List<JobInformationDTO>>($"api/jobs/search/{searchId}");
            };

            return await MakeRequest(useCase);
        }

        public async Task<ServerTimeDTO> GetServerTime()
        {
            Func<Task<ServerTimeDTO>> useCase = () =>
            {
                return GetData<ServerTimeDTO>("api/server/currentdatetime");
            };

            return await MakeRequest(useCase);
        }

        /// <summary>
        /// Returns true once the awaited request completes; the response string is never read.
        /// </summary>
        public async Task<bool> PatchTimeComparison(DeviceTimeUploadDTO deviceDateTime)
        {
            Func<Task<string>> useCase = () =>
            {
                return PatchData("api/server/currentdatetime", BaseServiceAPI.CreateContent(deviceDateTime));
            };

            await MakeRequest(useCase);

            return true;
        }

        public async Task<int> PostJobSearch(List<int> jobIds)
        {
            // An empty list returns 0 without sending anything.
            if (!jobIds.Any())
                return 0;

            Func<Task<string>> useCase = () =>
            {
                return PostData("api/jobs/search", BaseServiceAPI.EnumerableToContent(jobIds));
            };

            String result = await MakeRequest(useCase);

            // The body must be plain integer text, e.g. "42" gives 42; any other text makes
            // int.Parse throw FormatException.
            return int.Parse(result);
        }

        public async Task<int> PostItlOutletSearch(List<int> outletIds)
        {
            if (!outletIds.Any())
                return 0;

            Func<Task<string>> useCase = () =>
            {
                return PostData("api/outlets/itl", BaseServiceAPI.EnumerableToContent(outletIds));
            };

            // Parsed the same way as PostJobSearch, so a non-integer body throws FormatException.
            String result = await MakeRequest(useCase);

            return int.Parse(result);
        }

        public async Task<int> PostTask(TaskDTO task)
        {
            Func<Task<string>> useCase = () =>
            {
                return PostData("api/tasks", BaseServiceAPI.CreateContent(task));
            };

            String result = await MakeRequest(useCase);

            // The server's reply to the posted task is parsed as an integer.
            return int.Parse(result);
        }

        public async Task<TaskFileDTO> PostTaskFile(TaskFileDTO taskFile)
        {
            Func<Task<string>> useCase = () =>
            {
                // The task id taken from the DTO forms the path, and the JSON reply is
                // deserialized back into a new TaskFileDTO.
                return PostData($"api/tasks/{taskFile.TaskId}/Files", BaseServiceAPI.CreateContent(taskFile));
            };
            
            string result = await MakeRequest(useCase);

            return JsonConvert.DeserializeObject<TaskFileDTO>(result);
        }

        /// <summary>
        /// The user id in the path comes from this parameter, not from the instance's UserId.
        /// </summary>
        public async Task<DeviceInformationUploadDTO> PostDeviceInformation(DeviceInformationUploadDTO deviceInformation, int userId)
        {
            Func<Task<string>> useCase = () =>
            {
                return PostData($"api/user/{userId}/deviceinformation", BaseServiceAPI.CreateContent(deviceInformation));
            };

            string result = await MakeRequest(useCase);

            return JsonConvert.DeserializeObject<DeviceInformationUploadDTO>(result);
        }

        public async Task<List<UserLocationDTO>> PostLocations(List<UserLocationDTO> locations, int userId)
        {
            Func<Task<string>> useCase = () =>
            {
                // The whole list is sent in one request, and the reply is read back as a list of
                // UserLocationDTO.
                return PostData($"api/user/{userId}/locations", BaseServiceAPI.CreateContent(locations));
            };

            string result = await MakeRequest(useCase);

            return JsonConvert.DeserializeObject<List<UserLocationDTO>>(result);
        }

        public async Task<bool> PatchTaskFile(TaskFileDTO taskFile)
        {
            // Splits the server file name into two path segments, e.g. "photo.jpg" on task 12
            // gives api/tasks/12/Files/photo/jpg. For "a.b.c" the segments are "a.b" and "c". A
            // name with no extension leaves an empty last segment, so the uri ends in a slash.
            string taskFileName = Path.GetFileNameWithoutExtension(taskFile.ServerFileName);
            // The extension comes back with its leading dot, which is trimmed so it can stand
            // alone as a path segment.
            string taskFileExtension = Path.GetExtension(taskFile.ServerFileName).TrimStart('.');
            string uri = $"api/tasks/{taskFile.TaskId}/Files/{taskFileName}/{taskFileExtension}";

            Func<Task<string>> useCase = () =>
            {
                return PatchData(uri, BaseServiceAPI.CreateContent(taskFile));
            };

            await MakeRequest(useCase);

            return true;
        }

        public async Task<bool> PatchJobFile(JobUploadDTO job)
        {
            Func<Task<string>> useCase = () =>
            {
                // Sends the job DTO to the path built from its Id, ignores the reply and returns
                // true.
                return PatchData($"api/jobs/{job.Id}", BaseServiceAPI.CreateContent(job));
            };

            await MakeRequest(useCase);

            return true;
        }
    }
}

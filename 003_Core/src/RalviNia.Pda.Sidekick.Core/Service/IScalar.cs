using System;
using System.ServiceModel;

namespace RalviNia.Pda.Sidekick.Core.Service
{
    /// <summary>
    /// The web methods of the Scalar web service (scalar.asmx), sent as document/literal SOAP messages.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/")]
    [XmlSerializerFormat]
    public interface IScalar
    {
        [OperationContract]
        UserPDA Authenticate(string username, string hashedPassword);

        [OperationContract]
        UserConfigurationPDA[] GetUserConfiguration(string username, string hashedPassword);

        [OperationContract]
        JobPDA[] GetReleasedJobs(string username, string hashedPassword);

        [OperationContract]
        int GetReleasedJobCount(string username, string hashedPassword);

        [OperationContract]
        JobPDA[] DownloadJobInformation(string username, string hashedPassword, int[] jobIds);

        [OperationContract]
        TaskPDA[] GetReleasedTasks(string username, string hashedPassword);

        [OperationContract]
        PhotoTaskPDA[] GetReleasedPhotoTasks(string username, string hashedPassword);

        [OperationContract]
        TaskStockPDA[] GetReleasedTaskStockItems(string username, string hashedPassword);

        [OperationContract]
        ProjectPDA[] GetProjectInformation(string username, string hashedPassword, int[] projectIds);

        [OperationContract]
        TaskQuestionnairePDA[] GetReleasedTaskQuestionnaires(string username, string hashedPassword);

        [OperationContract]
        QuestionnairePDA GetQuestionnaire(string username, string hashedPassword, int questionnaireId, int version);

        [OperationContract]
        QuestionPrePopulationPDA[] FindQuestionPrePopulation(string username, string hashedPassword, int[] taskIds);

        [OperationContract]
        ClientInformationPDA GetClientInformation(string username, string hashedPassword, int clientId);

        [OperationContract]
        StockInformationPDA FindStockInformation(string username, string hashedPassword, int[] stockIds);

        [OperationContract]
        StockHoldingPDA[] GetStockHolding(string username, string hashedPassword);

        [OperationContract]
        ITLOutletPDA[] DownloadItlOutletInformation(string username, string hashedPassword, int[] outletIds);

        [OperationContract]
        int EngineerStockItemsInNegative(string username, string hashedPassword);

        [OperationContract]
        int EngineerPendingPicks(string username, string hashedPassword);

        [OperationContract]
        int PrepareAdditionalTask(string username, string hashedPassword, int jobId, int taskTypeId);

        [OperationContract]
        string DownloadNextTaskFileName(string username, string hashedPassword, int taskId, int taskTypeTypeId);

        [OperationContract]
        ScalarResult UploadTaskFileData(string username, string hashedPassword, int taskId, int taskTypeTypeId, byte[] fileData,
                                        string engineerComments, long offset, string filename, bool lastSegment);

        [OperationContract]
        ScalarResult UploadDatabase(string username, string hashedPassword, int userId, byte[] fileData, long offset,
                                    string identifier, bool lastSegment);

        [OperationContract]
        RequestStatus UploadJob(string username, string hashedPassword, JobUploadPDA upload, string version);

        [OperationContract]
        bool SaveUserLocation(string username, string hashedPassword, UserLocationPDA[] history);

        [OperationContract]
        SystemTimePDA DownloadServerTime(int userId, DateTime deviceTime);

        [OperationContract]
        TimingEntryPda[] EngineerRecentClocking(string username, string hashedPassword, int numberOfDays, DateTime now);

        [OperationContract]
        bool UploadClockings(string username, string hashedPassword, TimingEntryPda[] entries);

        [OperationContract]
        void UploadDeviceInfo(string username, string hashedPassword, DeviceInfoPDA info);

        [OperationContract]
        CurrentVersionPDA DownloadLatestVersionInfoForApplication(string username, string hashedPassword, int applicationId);
    }
}

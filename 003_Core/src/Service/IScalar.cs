/*
 * Declares the SOAP contract a WCF client uses to call the Scalar web service. Every operation's
 * Action is the service namespace followed by the method name, and XmlSerializerFormat makes WCF
 * use XmlSerializer, so the PDA types travel as their public members. Every call but
 * DownloadServerTime passes the username and hashed password first. The methods are synchronous,
 * so each call blocks its thread until a reply or a fault arrives.
 */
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
        /// <summary>
        /// Returns a single UserPDA for the credentials, unlike the array-returning downloads that
        /// follow.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/Authenticate")]
        UserPDA Authenticate(string username, string hashedPassword);

        [OperationContract(Action = "http://tempuri.org/GetUserConfiguration")]
        UserConfigurationPDA[] GetUserConfiguration(string username, string hashedPassword);

        /// <summary>
        /// Takes no ids, only the credentials; GetReleasedJobCount has the same inputs and returns
        /// a bare count.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/GetReleasedJobs")]
        JobPDA[] GetReleasedJobs(string username, string hashedPassword);

        [OperationContract(Action = "http://tempuri.org/GetReleasedJobCount")]
        int GetReleasedJobCount(string username, string hashedPassword);

        /// <summary>
        /// The jobIds array names which jobs to fetch; compare GetReleasedJobs, which takes no ids.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/DownloadJobInformation")]
        JobPDA[] DownloadJobInformation(string username, string hashedPassword, int[] jobIds);

        [OperationContract(Action = "http://tempuri.org/GetReleasedTasks")]
        TaskPDA[] GetReleasedTasks(string username, string hashedPassword);

        [OperationContract(Action = "http://tempuri.org/GetReleasedPhotoTasks")]
        PhotoTaskPDA[] GetReleasedPhotoTasks(string username, string hashedPassword);

        [OperationContract(Action = "http://tempuri.org/GetReleasedTaskStockItems")]
        TaskStockPDA[] GetReleasedTaskStockItems(string username, string hashedPassword);

        /// <summary>
        /// Takes an array of project ids, so one call fetches several projects.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/GetProjectInformation")]
        ProjectPDA[] GetProjectInformation(string username, string hashedPassword, int[] projectIds);

        [OperationContract(Action = "http://tempuri.org/GetReleasedTaskQuestionnaires")]
        TaskQuestionnairePDA[] GetReleasedTaskQuestionnaires(string username, string hashedPassword);

        /// <summary>
        /// questionnaireId and version together select one questionnaire, the same pair
        /// PublishedQuestionnaireDTO keeps as Id and Version.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/GetQuestionnaire")]
        QuestionnairePDA GetQuestionnaire(string username, string hashedPassword, int questionnaireId, int version);

        /// <summary>
        /// Takes an array of task ids rather than a single id, so one call covers many tasks.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/FindQuestionPrePopulation")]
        QuestionPrePopulationPDA[] FindQuestionPrePopulation(string username, string hashedPassword, int[] taskIds);

        [OperationContract(Action = "http://tempuri.org/GetClientInformation")]
        ClientInformationPDA GetClientInformation(string username, string hashedPassword, int clientId);

        /// <summary>
        /// Returns one StockInformationPDA for the whole stockIds array, not one result per id.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/FindStockInformation")]
        StockInformationPDA FindStockInformation(string username, string hashedPassword, int[] stockIds);

        [OperationContract(Action = "http://tempuri.org/GetStockHolding")]
        StockHoldingPDA[] GetStockHolding(string username, string hashedPassword);

        [OperationContract(Action = "http://tempuri.org/DownloadItlOutletInformation")]
        ITLOutletPDA[] DownloadItlOutletInformation(string username, string hashedPassword, int[] outletIds);

        /// <summary>
        /// This and EngineerPendingPicks return a bare int count for the credentials' user.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/EngineerStockItemsInNegative")]
        int EngineerStockItemsInNegative(string username, string hashedPassword);

        [OperationContract(Action = "http://tempuri.org/EngineerPendingPicks")]
        int EngineerPendingPicks(string username, string hashedPassword);

        [OperationContract(Action = "http://tempuri.org/PrepareAdditionalTask")]
        int PrepareAdditionalTask(string username, string hashedPassword, int jobId, int taskTypeId);

        [OperationContract(Action = "http://tempuri.org/DownloadNextTaskFileName")]
        string DownloadNextTaskFileName(string username, string hashedPassword, int taskId, int taskTypeTypeId);

        /// <summary>
        /// The long offset and lastSegment flag let one file be sent in pieces over several calls,
        /// with positions past the range of int still fitting. For example, 250,000 bytes sent
        /// 100,000 at a time would go at offsets 0, 100000 and 200000, with lastSegment true only
        /// on the third.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/UploadTaskFileData")]
        ScalarResult UploadTaskFileData(string username, string hashedPassword, int taskId, int taskTypeTypeId, byte[] fileData,
                                        string engineerComments, long offset, string filename, bool lastSegment);

        /// <summary>
        /// Same segmented shape as UploadTaskFileData, with userId and identifier in place of the
        /// task fields.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/UploadDatabase")]
        ScalarResult UploadDatabase(string username, string hashedPassword, int userId, byte[] fileData, long offset,
                                    string identifier, bool lastSegment);

        /// <summary>
        /// Returns a RequestStatus rather than a bool, and takes the application version as a
        /// string.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/UploadJob")]
        RequestStatus UploadJob(string username, string hashedPassword, JobUploadPDA upload, string version);

        [OperationContract(Action = "http://tempuri.org/SaveUserLocation")]
        bool SaveUserLocation(string username, string hashedPassword, UserLocationPDA[] history);

        /// <summary>
        /// The only operation without credentials; it takes a user id and the device's own clock
        /// reading.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/DownloadServerTime")]
        SystemTimePDA DownloadServerTime(int userId, DateTime deviceTime);

        /// <summary>
        /// Takes the current time from the caller as well as a day count.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/EngineerRecentClocking")]
        TimingEntryPda[] EngineerRecentClocking(string username, string hashedPassword, int numberOfDays, DateTime now);

        [OperationContract(Action = "http://tempuri.org/UploadClockings")]
        bool UploadClockings(string username, string hashedPassword, TimingEntryPda[] entries);

        /// <summary>
        /// Returns void, so the caller learns of a failure only through an exception.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/UploadDeviceInfo")]
        void UploadDeviceInfo(string username, string hashedPassword, DeviceInfoPDA info);

        /// <summary>
        /// applicationId picks the application whose latest version information is returned.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/DownloadLatestVersionInfoForApplication")]
        CurrentVersionPDA DownloadLatestVersionInfoForApplication(string username, string hashedPassword, int applicationId);
    }
}

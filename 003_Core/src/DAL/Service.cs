/*
 * Wraps calls to the Scalar web service in static methods that mostly take a username and hashed
 * password and return the service's result. All methods share one lazily created Scalar client
 * held in a static field. Most send their call through AutoCascade, which points the client at the
 * current ServiceUrl and makes one more attempt if the first throws WebException; the rest call
 * the client directly with a single attempt. Failures split two ways: a WebException is rethrown
 * to the caller, while any other exception is logged and becomes a sentinel return value such as
 * null, false, 0, -1 or an empty string. CloseConnection disposes the shared client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Core.Service;

namespace RalviNia.Pda.Sidekick.Core.DAL
{
    /// <summary>
    /// The service layer is responsible for all communication with the server. Internally, all requests are 
    /// routed to the Scalar web service.
    /// 
    /// The Generic methods are all private. 
    /// </summary>
    public static class Service
    {
        /// <summary>
        /// Read afresh on every access, so a change to the SCALAR_SERVICE_URL environment variable
        /// takes effect at the next AutoCascade call. When the variable is unset the built-in
        /// default host is used. In both cases the asmx endpoint path is appended to the value as
        /// given.
        /// </summary>
        private static string ServiceUrl { get { return (Environment.GetEnvironmentVariable("SCALAR_SERVICE_URL") ?? "https://scalar.service.example") + "/scalar.asmx"; } }

        /// <summary>
        /// Backing field for the shared client. It stays null until ScalarService is first read,
        /// then holds that one instance for the life of the process, even after CloseConnection
        /// disposes it.
        /// </summary>
        private static Scalar _scalarService;
        private static Scalar ScalarService
        {
            // Builds the client on first use with an empty WebProxy and the ServiceUrl of that
            // moment. The getter never returns null, so every method reaches a client. Methods
            // that skip AutoCascade use whatever Url the client last had: the one fixed here or
            // the one set by the most recent AutoCascade call.
            get { return _scalarService ?? (_scalarService = new Scalar {Proxy = new WebProxy(), Url = ServiceUrl}); }
        }

        #region Private Methods

        /// <summary>
        /// Generic method for calling the web service. This method will attempt to execute your 
        /// service method on the web service URL over HTTPS. If this source is not available it will automatically attempt
        /// to execute the same method once more over the same secure connection.
        /// </summary>
        /// <typeparam name="T">The return type of your service method.</typeparam>
        /// <param name="serviceMethod">The method by reference that you are executing.</param>
        private static T AutoCascade<T>(Func<int, T> serviceMethod)
        {
            // Attempt the resource using the service URL (HTTPS).
            try
            {
                // Setting Url before every call keeps the shared client on the current ServiceUrl,
                // even if the environment variable changed after the client was built. The
                // delegate receives the literal 1 as its argument.
                ScalarService.Url = ServiceUrl;
                return serviceMethod(1);
            }
            // If the resource is unavailable, try again over the secure connection.
            catch (WebException)
            {
                // The second attempt uses the same URL as the first. A WebException from this
                // attempt is not caught here and reaches the calling method, which rethrows it.
                // Exceptions of any other type, from either attempt, pass straight out to the
                // caller's general catch.
                ScalarService.Url = ServiceUrl;
                return serviceMethod(1);
            }
        }

        #endregion

        #region Service Methods

        /// <summary>
        /// Executes a request on the server to return the provided user's Job and Task id's. These reference id's can
        /// then be used to effectively cache the list of tasks the engineer has to do on the server.
        /// </summary>
        /// <param name="username">The username of the user.</param>
        /// <param name="hashedpassword">The hashed password of the user.</param>
        public static JobPDA[] GetReleasedJobs(string username, string hashedpassword)
        {
            // Every public method below has this shape. A WebException escapes so the caller can
            // react to a lost connection. Any other failure, such as a NullReferenceException
            // raised inside the delegate, is logged and reported only through the return value.
            try
            {
                return AutoCascade(i => ScalarService.GetReleasedJobs(username, hashedpassword));
            }
            catch (WebException)
            {
                // A bare throw keeps the original stack trace, so the caller sees where the
                // network call failed.
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                // Null here marks a non-network failure that has already been logged. A caller
                // cannot tell it apart from the service itself returning null.
                return null;
            }
        }

        public static UserConfigurationPDA[] GetConfigurationData(string username, string hashedPassword)
        {
            try
            {
                return AutoCascade(i => ScalarService.GetUserConfiguration(username, hashedPassword));
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static TaskPDA[] GetReleasedTasks(string username, string hashedpassword)
        {
            try
            {
                return AutoCascade(i => ScalarService.GetReleasedTasks(username, hashedpassword));
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static PhotoTaskPDA[] GetReleasedPhotoTasks(string username, string hashedpassword)
        {
            try
            {
                return AutoCascade(i => ScalarService.GetReleasedPhotoTasks(username, hashedpassword));
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static TaskStockPDA[] GetReleasedTaskStock(string username, string hashedpassword)
        {
            try
            {
                return AutoCascade(i => ScalarService.GetReleasedTaskStockItems(username, hashedpassword));
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static QuestionnairePDA GetQuestionnaires(string username, string hashedpassword, int questionnaireId,
                                                         int version)
        {
            try
            {
                // Both ids are captured by the lambda and sent unchanged. A second attempt
                // requests the same questionnaire version.
                return AutoCascade(i => ScalarService.GetQuestionnaire(username, hashedpassword, questionnaireId, version));
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Unlike the other methods, the log entry also records the username, questionnaire
                // id and version, so a failed fetch can be traced to one specific questionnaire.
                Logging.SaveException(ex, username, questionnaireId.ToString(), version.ToString());
                return null;
            }
        }

        public static ProjectPDA[] GetProjectInformation(string username, string hashedpassword, int[] projectIds)
        {
            try
            {
                // The projectIds array is passed to the service as it stands, with no copy or null
                // check on this side.
                return AutoCascade(i => ScalarService.GetProjectInformation(username, hashedpassword, projectIds));
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static TaskQuestionnairePDA[] GetTaskQuestionnaire(string username, string hashedpassword)
        {
            try
            {
                return AutoCascade(i => ScalarService.GetReleasedTaskQuestionnaires(username, hashedpassword));
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static ClientInformationPDA GetClientInformation(string username, string hashedpassword, int clientId)
        {
            try
            {
                return AutoCascade(i => ScalarService.GetClientInformation(username, hashedpassword, clientId));
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static StockInformationPDA GetStockInformation(string username, string hashedpassword, List<int> stockIds)
        {
            try
            {
                // ToArray runs inside the delegate. A null stockIds list therefore throws
                // NullReferenceException inside AutoCascade, which the general catch below logs
                // and turns into a null result rather than an exception.
                return AutoCascade(i => ScalarService.FindStockInformation(username, hashedpassword, stockIds.ToArray()));
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static QuestionPrePopulationPDA[] FindQuestionPrePopulation(string username, string hashedpassword, List<int> taskIds)
        {
            try
            {
                // As in GetStockInformation, a null taskIds list fails inside the delegate and
                // ends as a logged null return.
                return AutoCascade(i => ScalarService.FindQuestionPrePopulation(username, hashedpassword, taskIds.ToArray()));
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static StockHoldingPDA[] FindStockHolding(string username, string hashedpassword)
        {
            try
            {
                return AutoCascade(i => ScalarService.GetStockHolding(username, hashedpassword));
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static UserPDA Authenticate(string username, string hashedpassword)
        {
            try
            {
                return AutoCascade(i => ScalarService.Authenticate(username, hashedpassword));
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static int GenerateSystemTaskId(string username, string hashedPassword, int jobId, int taskTypeId)
        {
            try
            {
                // Called on the shared client directly, without AutoCascade, so a WebException is
                // not retried and reaches the caller after one attempt.
                return ScalarService.PrepareAdditionalTask(username, hashedPassword, jobId, taskTypeId);
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                // 0 is the failure value for a non-network error, so callers must treat a zero
                // task id as no task created.
                return 0;
            }
        }

        public static string DownloadNextTaskFileName(string username, string hashedPassword, int taskId,
                                                      int taskTypeTypeId)
        {
            try
            {
                // A single direct attempt. A non-network failure yields string.Empty, not null, so
                // callers should test for an empty name.
                string fileName = ScalarService.DownloadNextTaskFileName(username, hashedPassword, taskId, taskTypeTypeId);
                return fileName;
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return string.Empty;
            }
        }

        public static bool UploadTaskFile(string username, string hashedPassword, int taskId, int taskTypeTypeId,
                                          byte[] fileData, string engineerComments, long offset, string filename, 
                                          bool lastSegment)
        {
            try
            {
                // Sends one segment of a file. offset places fileData within the whole file, and
                // lastSegment tells the server this piece is the final one. The call is made once,
                // with no retry.
                ScalarResult result = ScalarService.UploadTaskFileData(username, hashedPassword, taskId, taskTypeTypeId, fileData,
                                                                 engineerComments, offset, filename, lastSegment);
                // Only a Success code counts. Any other code gives false. If the service returns
                // null, reading ResultCode throws NullReferenceException, which the general catch
                // logs and also turns into false.
                return result.ResultCode == RequestStatus.Success;
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        public static bool UploadDatabaseFile(string username, string hashedPassword, int userId, byte[] fileData,
                                              long offset, string identifier, bool lastSegment)
        {
            try
            {
                // Segmented like UploadTaskFile, with identifier naming the upload in place of a
                // task and filename. The call is a single direct attempt.
                ScalarResult result = ScalarService.UploadDatabase(username, hashedPassword, userId, fileData,
                                                                  offset, identifier, lastSegment);

                return result.ResultCode == RequestStatus.Success;
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        public static bool UploadJobFile(string username, string hashedPassword, JobUploadPDA upload)
        {
            try
            {
                RequestStatus result = ScalarService.UploadJob(username, hashedPassword, upload, "1");
                // UploadJob returns a RequestStatus itself rather than a ScalarResult, so the
                // status is compared directly.
                return result ==  RequestStatus.Success;
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }


        public static int NegativeStockCount(string username, string hashedPassword)
        {
            try
            {
                // The count comes from the service unchanged.
                return AutoCascade(i => ScalarService.EngineerStockItemsInNegative(username, hashedPassword));
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                // -1 marks a logged non-network failure and keeps it distinct from a genuine count
                // of zero. The next two count methods use the same convention.
                return -1;
            }
        }

        public static int PendingDeliveries(string username, string hashedPassword)
        {
            try
            {
                return AutoCascade(i => ScalarService.EngineerPendingPicks(username, hashedPassword));
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return -1;
            }
        }

        public static int ReleasedJobCount(string username, string hashedPassword)
        {
            try
            {
                return AutoCascade(i => ScalarService.GetReleasedJobCount(username, hashedPassword));
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return -1;
            }
        }

        public static bool UploadLocationHistory(string username, string hashedPassword, List<UserLocationPDA> history)
        {
            try
            {
                // The bool is the service's own answer. false can mean the server declined the
                // upload or that a local failure was logged here. A null history list ends up on
                // the logged path.
                return AutoCascade(i => ScalarService.SaveUserLocation(username, hashedPassword, history.ToArray()));
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        public static SystemTimePDA DownloadServerTime(int userId)
        {
            try
            {
                // Sends only the user id and the device's local DateTime.Now, with no credentials.
                // DateTime.Now sits inside the delegate, so a second attempt reads the clock again
                // rather than reusing the first value.
                return AutoCascade(i => ScalarService.DownloadServerTime(userId, DateTime.Now));
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static TimingEntryPda[] TimingHistory(string username, string hashedPassword, int numberOfDays)
        {
            try
            {
                // numberOfDays and the device's current local time are sent together. Any reading
                // of that window is left to the service.
                return AutoCascade(i => ScalarService.EngineerRecentClocking(username, hashedPassword, numberOfDays, DateTime.Now));
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static bool UploadTimings(string username, string hashedPassword, List<TimingEntryPda> entries)
        {
            try
            {
                // A null entries list fails inside the delegate and is returned as a logged false.
                return AutoCascade(i => ScalarService.UploadClockings(username, hashedPassword, entries.ToArray()));
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        public static bool UploadDeviceInfo(string username, string hashedPassword, DeviceInfoPDA info)
        {
            try
            {
                // The service call's own result is not used. The delegate returns true so that
                // AutoCascade can infer a return type. true therefore means only that no exception
                // was thrown.
                return AutoCascade(i =>
                                       {
                                           ScalarService.UploadDeviceInfo(username, hashedPassword, info);
                                           return true;
                                       });
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return false;
            }
        }

        public static CurrentVersionPDA DownloadLatestVersionInfo(string username, string hashedPassword, int applicationId)
        {
            try
            {
                // applicationId is passed through as given. A non-network failure gives null,
                // which callers must handle when checking for a newer version.
                return AutoCascade(i => ScalarService.DownloadLatestVersionInfoForApplication(username, hashedPassword, applicationId));
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static ITLOutletPDA[] DownloadITLInformation(string username, string hashedPassword, List<int> outletIds)
        {
            try
            {
                // A null outletIds list fails inside the delegate and ends as a logged null
                // return.
                return AutoCascade(i => ScalarService.DownloadItlOutletInformation(username, hashedPassword, outletIds.ToArray()));
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static JobPDA[] DownloadJobs(string username, string hashedpassword, int[] jobIds)
        {
            try
            {
                // Called on the client directly. Unlike GetReleasedJobs, there is no second
                // attempt after a WebException, and the client's current Url is used without being
                // reset.
                return ScalarService.DownloadJobInformation(username, hashedpassword, jobIds);
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex);
                return null;
            }
        }

        public static void CloseConnection()
        {
            // The getter creates a client whenever none exists, so this check is always true.
            // Calling this method before any request builds a client only to dispose it.
            if (ScalarService != null)
            {
                // The disposed instance stays in _scalarService, so any later call through
                // ScalarService reaches this same client object.
                ScalarService.Dispose();
            }
        }

        #endregion
    }
}

/*
 * Wraps each call of the IScalar contract in a WCF channel made by a cached ChannelFactory, which
 * the Factory property rebuilds whenever Url or Proxy has changed since it was built. Every public
 * web method passes a lambda to Invoke. Invoke creates a channel, runs the call and closes the
 * channel on success. On failure it aborts the channel, rethrows service faults unchanged, and
 * turns communication and timeout errors into WebException. The factory is the only shared state:
 * Dispose aborts it, and the next call builds a new one, so the object stays usable afterwards.
 * Url must be set before the first call.
 */
using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;

namespace RalviNia.Pda.Sidekick.Core.Service
{
    /// <summary>
    /// Client of the Scalar web service. Each web method is sent to <see cref="Url"/> (HTTPS or HTTP by its scheme);
    /// a request that cannot reach the service raises a <see cref="WebException"/>, a fault returned by the service
    /// raises a <see cref="FaultException"/>.
    /// </summary>
    public class Scalar : IScalar, IDisposable
    {
        /// <summary>
        /// Built lazily by Factory and reused by every call until Url or Proxy changes or Dispose
        /// clears it.
        /// </summary>
        private ChannelFactory<IScalar> _factory;
        /// <summary>
        /// The Url and Proxy the current factory was built for. Factory compares them with the
        /// properties on each access to decide whether to rebuild.
        /// </summary>
        private string _factoryUrl;
        private IWebProxy _factoryProxy;

        public IWebProxy Proxy { get; set; }

        public string Url { get; set; }

        #region Private Methods

        private ChannelFactory<IScalar> Factory
        {
            get
            {
                // Url is compared by string value and Proxy by reference. Assigning a new proxy
                // object forces a rebuild even if its settings are the same, while changing
                // settings on the proxy already assigned does not. A null Url makes the StartsWith
                // below throw a NullReferenceException.
                if (_factory == null || _factoryUrl != Url || _factoryProxy != Proxy)
                {
                    // Aborts the old factory before building the new one, so only one factory is
                    // held at a time.
                    Dispose();

                    // The scheme test ignores case, so "HTTPS:" also gets transport security. Any
                    // Url not starting with https: is sent without it.
                    var security = Url.StartsWith("https:", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None;
                    // The limits are raised to their maximum because the default 65,536-byte
                    // message size would reject larger replies, such as big job or stock arrays.
                    // Wrapping the binding in a CustomBinding exposes its binding elements, so the
                    // transport can be reached below.
                    var binding = new CustomBinding(new BasicHttpBinding(security)
                                                        {
                                                            MaxReceivedMessageSize = int.MaxValue,
                                                            MaxBufferSize = int.MaxValue,
                                                            ReaderQuotas = XmlDictionaryReaderQuotas.Max
                                                        });
                    // Find also matches the HTTPS transport element, which derives from
                    // HttpTransportBindingElement, so this lookup works in both security modes.
                    var transport = binding.Elements.Find<HttpTransportBindingElement>();
                    // With no Proxy the system default proxy is used. With one, the default is
                    // switched off so the given proxy applies.
                    transport.UseDefaultWebProxy = Proxy == null;
                    transport.Proxy = Proxy;

                    // The endpoint takes Url as it is, and the two fields below record what this
                    // factory was built for.
                    _factory = new ChannelFactory<IScalar>(binding, new EndpointAddress(Url));
                    _factoryUrl = Url;
                    _factoryProxy = Proxy;
                }

                return _factory;
            }
        }

        /// <summary>
        /// Runs one web method on a fresh channel created for this call alone; the lambda from each
        /// public method receives the channel and returns the reply. On success the channel is
        /// closed gracefully. On a fault, communication error or timeout it is aborted, and the
        /// exception is rethrown or wrapped.
        /// </summary>
        private T Invoke<T>(Func<IScalar, T> webMethod)
        {
            var channel = Factory.CreateChannel();
            try
            {
                // Close sits inside the try, so a failure while closing is also turned into a
                // WebException, even though the reply was already received.
                var result = webMethod(channel);
                ((IClientChannel) channel).Close();
                return result;
            }
            catch (FaultException)
            {
                ((IClientChannel) channel).Abort();
                // A plain throw keeps the original stack trace. This handler must stay ahead of
                // the next one: FaultException derives from CommunicationException, so otherwise a
                // service fault would be wrapped as a WebException instead of reaching the caller
                // unchanged.
                throw;
            }
            catch (Exception ex) when (ex is CommunicationException || ex is TimeoutException)
            {
                ((IClientChannel) channel).Abort();
                // A TimeoutException gives status Timeout, and every other CommunicationException,
                // such as an unreachable endpoint, gives ConnectFailure. The original exception
                // stays available as InnerException, and no response is attached.
                throw new WebException(ex.Message, ex, ex is TimeoutException ? WebExceptionStatus.Timeout : WebExceptionStatus.ConnectFailure, null);
            }
        }

        #endregion

        #region Web Methods

        /// <summary>
        /// Each web method forwards its arguments unchanged to the contract method of the same name
        /// through Invoke, so all of them share its channel handling and error mapping.
        /// </summary>
        public UserPDA Authenticate(string username, string hashedPassword)
            => Invoke(s => s.Authenticate(username, hashedPassword));

        public UserConfigurationPDA[] GetUserConfiguration(string username, string hashedPassword)
            => Invoke(s => s.GetUserConfiguration(username, hashedPassword));

        public JobPDA[] GetReleasedJobs(string username, string hashedPassword)
            => Invoke(s => s.GetReleasedJobs(username, hashedPassword));

        public int GetReleasedJobCount(string username, string hashedPassword)
            => Invoke(s => s.GetReleasedJobCount(username, hashedPassword));

        public JobPDA[] DownloadJobInformation(string username, string hashedPassword, int[] jobIds)
            => Invoke(s => s.DownloadJobInformation(username, hashedPassword, jobIds));

        public TaskPDA[] GetReleasedTasks(string username, string hashedPassword)
            => Invoke(s => s.GetReleasedTasks(username, hashedPassword));

        public PhotoTaskPDA[] GetReleasedPhotoTasks(string username, string hashedPassword)
            => Invoke(s => s.GetReleasedPhotoTasks(username, hashedPassword));

        public TaskStockPDA[] GetReleasedTaskStockItems(string username, string hashedPassword)
            => Invoke(s => s.GetReleasedTaskStockItems(username, hashedPassword));

        public ProjectPDA[] GetProjectInformation(string username, string hashedPassword, int[] projectIds)
            => Invoke(s => s.GetProjectInformation(username, hashedPassword, projectIds));

        public TaskQuestionnairePDA[] GetReleasedTaskQuestionnaires(string username, string hashedPassword)
            => Invoke(s => s.GetReleasedTaskQuestionnaires(username, hashedPassword));

        public QuestionnairePDA GetQuestionnaire(string username, string hashedPassword, int questionnaireId, int version)
            => Invoke(s => s.GetQuestionnaire(username, hashedPassword, questionnaireId, version));

        public QuestionPrePopulationPDA[] FindQuestionPrePopulation(string username, string hashedPassword, int[] taskIds)
            => Invoke(s => s.FindQuestionPrePopulation(username, hashedPassword, taskIds));

        public ClientInformationPDA GetClientInformation(string username, string hashedPassword, int clientId)
            => Invoke(s => s.GetClientInformation(username, hashedPassword, clientId));

        public StockInformationPDA FindStockInformation(string username, string hashedPassword, int[] stockIds)
            => Invoke(s => s.FindStockInformation(username, hashedPassword, stockIds));

        public StockHoldingPDA[] GetStockHolding(string username, string hashedPassword)
            => Invoke(s => s.GetStockHolding(username, hashedPassword));

        public ITLOutletPDA[] DownloadItlOutletInformation(string username, string hashedPassword, int[] outletIds)
            => Invoke(s => s.DownloadItlOutletInformation(username, hashedPassword, outletIds));

        public int EngineerStockItemsInNegative(string username, string hashedPassword)
            => Invoke(s => s.EngineerStockItemsInNegative(username, hashedPassword));

        public int EngineerPendingPicks(string username, string hashedPassword)
            => Invoke(s => s.EngineerPendingPicks(username, hashedPassword));

        public int PrepareAdditionalTask(string username, string hashedPassword, int jobId, int taskTypeId)
            => Invoke(s => s.PrepareAdditionalTask(username, hashedPassword, jobId, taskTypeId));

        public string DownloadNextTaskFileName(string username, string hashedPassword, int taskId, int taskTypeTypeId)
            => Invoke(s => s.DownloadNextTaskFileName(username, hashedPassword, taskId, taskTypeTypeId));

        /// <summary>
        /// Offset and lastSegment are passed straight through, so one call sends one segment.
        /// Splitting the data and advancing the offset are up to the caller; the same holds for
        /// UploadDatabase below.
        /// </summary>
        public ScalarResult UploadTaskFileData(string username, string hashedPassword, int taskId, int taskTypeTypeId, byte[] fileData,
                                               string engineerComments, long offset, string filename, bool lastSegment)
            => Invoke(s => s.UploadTaskFileData(username, hashedPassword, taskId, taskTypeTypeId, fileData, engineerComments, offset, filename, lastSegment));

        public ScalarResult UploadDatabase(string username, string hashedPassword, int userId, byte[] fileData, long offset,
                                           string identifier, bool lastSegment)
            => Invoke(s => s.UploadDatabase(username, hashedPassword, userId, fileData, offset, identifier, lastSegment));

        public RequestStatus UploadJob(string username, string hashedPassword, JobUploadPDA upload, string version)
            => Invoke(s => s.UploadJob(username, hashedPassword, upload, version));

        public bool SaveUserLocation(string username, string hashedPassword, UserLocationPDA[] history)
            => Invoke(s => s.SaveUserLocation(username, hashedPassword, history));

        /// <summary>
        /// Unlike the other methods, this one sends a user id and the device time but no username
        /// or password.
        /// </summary>
        public SystemTimePDA DownloadServerTime(int userId, DateTime deviceTime)
            => Invoke(s => s.DownloadServerTime(userId, deviceTime));

        public TimingEntryPda[] EngineerRecentClocking(string username, string hashedPassword, int numberOfDays, DateTime now)
            => Invoke(s => s.EngineerRecentClocking(username, hashedPassword, numberOfDays, now));

        public bool UploadClockings(string username, string hashedPassword, TimingEntryPda[] entries)
            => Invoke(s => s.UploadClockings(username, hashedPassword, entries));

        /// <summary>
        /// Invoke needs a result type, so the void call returns a placeholder true that is
        /// discarded.
        /// </summary>
        public void UploadDeviceInfo(string username, string hashedPassword, DeviceInfoPDA info)
            => Invoke(s =>
                          {
                              // Any reply content is ignored; only a fault or a communication
                              // error reaches the caller.
                              s.UploadDeviceInfo(username, hashedPassword, info);
                              return true;
                          });

        public CurrentVersionPDA DownloadLatestVersionInfoForApplication(string username, string hashedPassword, int applicationId)
            => Invoke(s => s.DownloadLatestVersionInfoForApplication(username, hashedPassword, applicationId));

        #endregion

        /// <summary>
        /// Abort ends the factory at once instead of closing it gracefully. Clearing the field
        /// makes a second call do nothing and lets the next web method call build a new factory.
        /// </summary>
        public void Dispose()
        {
            if (_factory != null)
            {
                _factory.Abort();
                _factory = null;
            }
        }
    }
}

/*
 * Provides the shared HTTP plumbing for service API classes. Requests go to a base address taken
 * from the SCALAR_SERVICE_URL environment variable, through one lazily created HttpClient that
 * asks for JSON and gzip. Derived classes wrap GetData, PostData or PatchData calls in
 * MakeRequest. While Token is null, MakeRequest first gets a bearer token by posting the stored
 * username and hashed password to api/token, and later requests reuse that token. ServiceQuery
 * stands apart and turns exceptions into fallback values the caller chooses: connectivity failures
 * become connectionIssueResult unless rethrow is asked for, and other failures are logged and
 * become exceptionResult.
 */
using Android.OS;
using RalviNia.Pda.Sidekick.Common.ExtensionMethods;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using Java.Net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace RalviNia.Pda.Sidekick.Common.DAL
{
    public abstract class BaseServiceAPI
    {
        /// <summary>
        /// This is read on each access, so a change to the environment variable applies to the next
        /// request. Relative paths such as api/token are resolved against it by the usual Uri
        /// rules.
        /// </summary>
        private static Uri BaseUrl { get { return new Uri(System.Environment.GetEnvironmentVariable("SCALAR_SERVICE_URL") ?? "https://scalar.service.example"); } }

        private HttpClient _serviceClient;

        /// <summary>
        /// Builds a new handler on every call. On API level 21 and above it uses the Android native
        /// handler and below that the managed HttpClientHandler; both decompress gzip responses
        /// automatically.
        /// </summary>
        protected internal static HttpMessageHandler MessageHandler
        {
            get
            {
                if ((int)Build.VERSION.SdkInt >= 21) //Android.OS.BuildVersionCodes.Lollipop
                {
                    return new Xamarin.Android.Net.AndroidClientHandler()
                    {
                        AutomaticDecompression = DecompressionMethods.GZip
                    };
                }
                else
                {
                    return new HttpClientHandler()
                    {
                        AutomaticDecompression = DecompressionMethods.GZip
                    };
                }
            }
        }

        private string Username { get; set; }

        private string HashedPassword { get; set; }

        /// <summary>
        /// Stays null until the first MakeRequest that needs a token. Once set, it is sent as a
        /// bearer header on every request made through ServiceClient.
        /// </summary>
        private TokenDTO Token { get; set; }

        private HttpClient ServiceClient
        {
            get
            {
                // The client and the handler it was built with are created once per instance and
                // then reused.
                if (_serviceClient == null)
                {
                    _serviceClient = new HttpClient(MessageHandler);
                }

                // The headers are rebuilt on every access. This keeps the Authorization header
                // from being added twice and makes it appear as soon as Token is set.
                _serviceClient.DefaultRequestHeaders.Clear();
                _serviceClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                _serviceClient.DefaultRequestHeaders.AcceptEncoding.Add(new StringWithQualityHeaderValue("gzip"));

                if (Token != null) _serviceClient.DefaultRequestHeaders.Add("Authorization", $"bearer {Token.Code}");

                return _serviceClient;
            }
        }

        /// <summary>
        /// Leaves Username and HashedPassword null, and those are the values GetToken would post if
        /// a token were requested.
        /// </summary>
        public BaseServiceAPI()
        {

        }

        public BaseServiceAPI(string username, string hashedPassword)
        {
            Username = username;
            HashedPassword = hashedPassword;
        }

        private async Task<TokenDTO> GetToken()
        {
            var form = new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("grant_type", "password"),
                new KeyValuePair<string, string>("username", Username),
                new KeyValuePair<string, string>("password", HashedPassword)
            });
            // requiresToken must be false here because Token is still null. With the default of
            // true, MakeRequest would call GetToken again and recurse without end.
            return JsonConvert.DeserializeObject<TokenDTO>(await MakeRequest(() => PostData("api/token", form), false));
        }

        /// <summary>
        /// Fetches the token only while Token is null, then runs the action. An AggregateException
        /// is rethrown flattened, so nested aggregates reach the caller as a single level.
        /// </summary>
        protected async Task<T> MakeRequest<T>(Func<Task<T>> action, bool requiresToken = true)
        {
            try
            {
                if (Token == null & requiresToken)
                {
                    Token = await GetToken();
                }

                return await action();
            }
            catch (AggregateException ex)
            {
                throw ex.Flatten();
            }
        }

        protected async Task<T> GetData<T>(string relativeUri)
        {
            // GetStringAsync throws HttpRequestException on a non-success status, so a failed GET
            // never reaches the JSON deserializer.
            return JsonConvert.DeserializeObject<T>(await ServiceClient.GetStringAsync(new Uri(BaseUrl, relativeUri)));
        }

        protected async Task<string> PostData(string relativeUri, HttpContent body)
        {
            var result = await ServiceClient.PostAsync(new Uri(BaseUrl, relativeUri), body);
            // A non-success status becomes an HttpRequestException, which ServiceQuery can then
            // classify.
            result.EnsureSuccessStatusCode();

            return await result.Content.ReadAsStringAsync();
        }

        protected async Task<string> PatchData(string relativeUri, HttpContent body)
        {
            // PATCH is sent as a hand-built request through SendAsync with a custom HttpMethod.
            var editRequest = new HttpRequestMessage(new HttpMethod("PATCH"), new Uri(BaseUrl, relativeUri))
            {
                Content = body
            };

            var editResult = await ServiceClient.SendAsync(editRequest);
            editResult.EnsureSuccessStatusCode();

            return await editResult.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Serializes the integers as a JSON array, for example 1, 2, 3 becomes "[1,2,3]", sent as
        /// UTF-8 application/json.
        /// </summary>
        protected static StringContent EnumerableToContent(IEnumerable<int> data)
        {
            return new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
        }

        protected static StringContent CreateContent(object data)
        {
            return new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
        }

        public static async Task ServiceQuery(Func<Task> action, bool throwOnConnectionIssue = false)
        {
            // Adapts an action that returns no result to the generic overload by making it return
            // true and passing true as both fallbacks. The caller therefore sees completion, or a
            // rethrown connectivity exception when throwOnConnectionIssue is set; other failures
            // are only logged.
            Func<Task<bool>> wrapperAction = () => Task.Run(async () =>
            {
                await action();
                return true;
            });

            await ServiceQuery(() => wrapperAction(), true, true, throwOnConnectionIssue: throwOnConnectionIssue);
        }

        /// <summary>
        /// Catch order matters here: the specific exception types are tested first, so the
        /// AggregateException and Exception handlers only get what the earlier ones do not match.
        /// </summary>
        public static async Task<T> ServiceQuery<T>(Func<Task<T>> action, T connectionIssueResult, T exceptionResult, string additionalInformation = "", bool throwOnConnectionIssue = false)
        {
            try
            {
                return await action();
            }
            catch (WebException)
            {
                // A WebException counts as a connectivity failure without its message being
                // checked.
                if (throwOnConnectionIssue)
                {
                    throw;
                }
                else
                {
                    return connectionIssueResult;
                }
            }
            catch (SocketException ex)
            {
                // For this and the next two types, the message decides the outcome. An
                // HttpRequestException reading "An error occurred while sending the request"
                // matches IsConnectivityIssue and yields connectionIssueResult, while any message
                // not on the list is logged and yields exceptionResult.
                if (ex.IsConnectivityIssue())
                {
                    if (throwOnConnectionIssue)
                    {
                        // A bare throw keeps the original stack trace.
                        throw;
                    }
                    else
                    {
                        return connectionIssueResult;
                    }
                }
                else
                {
                    Logging.SaveException(ex, additionalInformation);
                    return exceptionResult;
                }
            }
            catch (HttpRequestException ex)
            {
                if (ex.IsConnectivityIssue())
                {
                    if (throwOnConnectionIssue)
                    {
                        throw;
                    }
                    else
                    {
                        return connectionIssueResult;
                    }
                }
                else
                {
                    Logging.SaveException(ex, additionalInformation);
                    return exceptionResult;
                }
            }
            catch (UnknownHostException ex)
            {
                if (ex.IsConnectivityIssue())
                {
                    if (throwOnConnectionIssue)
                    {
                        throw;
                    }
                    else
                    {
                        return connectionIssueResult;
                    }
                }
                else
                {
                    Logging.SaveException(ex, additionalInformation);
                    return exceptionResult;
                }
            }
            catch (AggregateException ex)
            {
                // Only the first inner exception is logged; any others in the aggregate are not.
                Logging.SaveException(ex.InnerException, additionalInformation);
                return exceptionResult;
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex, additionalInformation);
                return exceptionResult;
            }
        }
    }
}

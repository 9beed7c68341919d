/*
 * Runs the stub Scalar server's entry point on a background thread and gets its IHost by listening
 * to the hosting DiagnosticListener for the "HostBuilt" event, which completes a
 * TaskCompletionSource. The constructor blocks until the host is captured, or the entry point
 * fails, and then until the application reports it has started. Dispose stops the application,
 * waits for the server thread and deletes the output folder, in that order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using RalviNia.Pda.Sidekick.Tests.Common;
using ScalarService;

namespace RalviNia.Pda.Sidekick.Tests.Service
{
    /// <summary>
    /// The replacement Scalar server (stubs/ScalarService) run in this process on a free port of 127.0.0.1,
    /// serving the sample data and writing what it receives to <see cref="OutFolder"/>.
    /// </summary>
    public sealed class ScalarServiceFixture : IDisposable, IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        /// <summary>
        /// Completed either by the HostBuilt event or by an exception from the entry point; the Try
        /// methods let whichever comes first win. Continuations run asynchronously, so the waiter
        /// does not resume inline on the server thread that raises the event.
        /// </summary>
        private readonly TaskCompletionSource<IHost> _host = new TaskCompletionSource<IHost>(TaskCreationOptions.RunContinuationsAsynchronously);
        private readonly Thread _server;

        public ScalarServiceFixture()
        {
            Url = TestDevice.FreeUrl();
            OutFolder = Directory.CreateTempSubdirectory("scalar-service-").FullName;

            // The server's Program builds its host and runs it until stopped; the host is caught as it is built.
            var args = new[] { "--urls", Url, "--data", Path.Combine(AppContext.BaseDirectory, "sample-data.json"), "--out", OutFolder };
            // Existing listeners are replayed to OnNext on subscribe, and later ones are reported
            // as they appear. The subscription must therefore exist before the thread starts, or
            // the hosting listener's creation could be missed.
            using (DiagnosticListener.AllListeners.Subscribe(this))
            {
                _server = new Thread(() =>
                {
                    try
                    {
                        // The entry point takes the string array as its single parameter and
                        // blocks while the host runs.
                        typeof(ScalarStore).Assembly.EntryPoint.Invoke(null, new object[] { args });
                    }
                    catch (Exception ex)
                    {
                        _host.TrySetException(ex);
                    }
                });
                _server.Start();
                // Throws TimeoutException after 30 seconds, or rethrows the entry point's
                // exception if it failed first.
                Host = _host.Task.WaitAsync(TimeSpan.FromSeconds(30)).GetAwaiter().GetResult();
            }

            // A built host is not yet listening, so this waits for startup before any test calls
            // the URL.
            Host.Services.GetRequiredService<IHostApplicationLifetime>().ApplicationStarted.WaitHandle.WaitOne(TimeSpan.FromSeconds(30));
        }

        public string Url { get; }

        public string OutFolder { get; }

        private IHost Host { get; }

        public void Dispose()
        {
            Host.Services.GetRequiredService<IHostApplicationLifetime>().StopApplication();
            _server.Join(TimeSpan.FromSeconds(30));
            // Runs after the join, so the server has stopped writing before the folder is removed.
            Directory.Delete(OutFolder, true);
        }

        void IObserver<DiagnosticListener>.OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "Microsoft.Extensions.Hosting")
            {
                listener.Subscribe(this);
            }
        }

        void IObserver<KeyValuePair<string, object>>.OnNext(KeyValuePair<string, object> value)
        {
            if (value.Key == "HostBuilt")
            {
                _host.TrySetResult((IHost)value.Value);
            }
        }

        void IObserver<DiagnosticListener>.OnCompleted() { }

        void IObserver<DiagnosticListener>.OnError(Exception error) { }

        void IObserver<KeyValuePair<string, object>>.OnCompleted() { }

        void IObserver<KeyValuePair<string, object>>.OnError(Exception error) { }
    }
}

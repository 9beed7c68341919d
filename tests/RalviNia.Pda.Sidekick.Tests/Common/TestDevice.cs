using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Xunit;

// The app keeps its state in static classes, process-wide settings and one storage folder: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalviNia.Pda.Sidekick.Tests.Common
{
    /// <summary>
    /// The device the tests run on: its personal folder lives under a fresh temporary HOME.
    /// </summary>
    internal static class TestDevice
    {
        /// <summary>
        /// Runs before any test touches the app, so the app's personal folder is resolved under the
        /// temporary HOME.
        /// </summary>
        [ModuleInitializer]
        internal static void UseTemporaryHome()
        {
            // Cleared so a value inherited from the environment cannot send folders outside the
            // temporary HOME.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory("sidekick-tests-").FullName);
        }

        /// <summary>
        /// The address of a port on this machine where nothing listens.
        /// </summary>
        internal static string FreeUrl()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // The port is released again so nothing listens there, though another process could
            // take it before use.
            listener.Stop();
            return $"http://{IPAddress.Loopback}:{port}";
        }

        /// <summary>
        /// Points the app's Scalar service setting at a port on this machine where nothing listens.
        /// </summary>
        internal static void UseUnreachableService()
        {
            // The variable stays set for the rest of this process.
            Environment.SetEnvironmentVariable("SCALAR_SERVICE_URL", FreeUrl());
        }
    }
}

// Stand-in for Mono.Android's Android.OS.Build: the device's build information.
namespace Android.OS
{
    /// <summary>
    /// API levels of the platform.
    /// </summary>
    public enum BuildVersionCodes
    {
        M = 23
    }

    public class Build
    {
        /// <summary>
        /// Settable here; read-only in Mono.Android.
        /// </summary>
        public static string Manufacturer { get; set; } = "Sidekick";

        public static string Model { get; set; } = "Device stand-in";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.M;

            public static string Release { get; set; } = "6.0";
        }
    }
}

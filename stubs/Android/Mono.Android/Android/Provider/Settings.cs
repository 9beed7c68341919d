// Stand-in for Mono.Android's Android.Provider.Settings: the system settings screens.
namespace Android.Provider
{
    public sealed class Settings
    {
        public const string ActionDateSettings = "android.settings.DATE_SETTINGS";
    }
}

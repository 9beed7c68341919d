using Android.App;
using Android.Content;
using Android.OS;

namespace RalviNia.Pda.Sidekick.Screens
{
    /// <summary>
    /// NoHistory keeps this splash off the back stack, so Back from LoginActivity never returns
    /// here.
    /// </summary>
    [Activity(Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true)]
    [IntentFilter(new[] { Intent.ActionMain }, Categories = new[] { Intent.CategoryLauncher })]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // Android throws at runtime if an activity skips base.OnCreate.
            base.OnCreate(bundle);

            // If this app launch intent is a re-launch, then we can finish right away
            if (Intent.Flags.HasFlag(ActivityFlags.BroughtToFront))
            {
                Finish();
                return;
            }

            // Else start the main activity
            StartActivity(typeof(LoginActivity));
        }
    }
}

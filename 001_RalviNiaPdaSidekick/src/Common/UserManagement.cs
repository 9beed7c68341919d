/*
 * Logs the user out by cancelling the scheduled notification broadcaster, clearing the stored
 * login data, resetting the scheduled task counter and removing every notification this app has
 * posted.
 */
namespace RalviNia.Pda.Sidekick.Common
{
    using Android.App;
    using Android.Content;
    using RalviNia.Pda.Sidekick.Core.BL;

    public static class UserManagement
    {
        public static void Logout(Activity activity)
        {
            ThreadManager.StopNotificationTask(activity);
            PreferenceManager.ClearLoggedInUserData(activity);
            ScheduledTasksBL.ResetCounter();
            var nm = (NotificationManager)activity.ApplicationContext.GetSystemService(Context.NotificationService);
            nm.CancelAll();
        }
    }
}

/*
 * Runs periodic background checks for one user and turns their outcomes into notification records.
 * Each call to Run is one tick: TimerCounter modulo a step's period (1, 2, 3, 6, 12 or 24) decides
 * which steps run, so a step fires on ticks that are multiples of its period, starting at tick 0.
 * A new notification whose type the user already has unread refreshes that stored notification
 * instead of being inserted again. All counters are static and shared by every caller whatever
 * user is passed; ResetCounter restarts the periodic steps, while NonResetTimerCounter keeps
 * counting for the clear-filters and restart prompts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.DAL;


namespace RalviNia.Pda.Sidekick.Core.BL
{
    public static class ScheduledTasksBL
    {
        /// <summary>
        /// Tick count that drives every periodic step; it is incremented only after a pass finishes
        /// without an exception, so a failing pass repeats the same tick on the next call.
        /// </summary>
        private static int TimerCounter { get; set; }
        /// <summary>
        /// Counts the same ticks but ResetCounter never clears it, so the 24- and 72-tick prompts
        /// keep their spacing across resets.
        /// </summary>
        private static int NonResetTimerCounter { get; set; }
        /// <summary>
        /// Pending-delivery count from the last check, compared on tick 0 so an unchanged count is
        /// not reported again.
        /// </summary>
        private static int InternalDeliveryCount { get; set; }  
        private static int NegativeStock { get; set; }   
        private static int PendingDeliveries { get; set; }
        private static int ReleasedJobs { get; set; }

        /// <summary>
        /// Name of the step in progress, written to the exception log when a step throws.
        /// </summary>
        private static string CurrentStep { get; set; }

        public static List<UserNotificationDTO> Run(int userId)
        {
            var backgroundNotifications = new List<UserNotificationDTO>();
            try
            {
                // An unset user id yields null rather than an empty list, so callers must handle
                // both.
                if (userId == 0)
                    return null;

                var user = UserBL.FindById(userId);

                CurrentStep = "Upload Exceptions";
                if (TimerCounter % 3 == 0)
                    Logging.UploadExceptions(user.Username,user.Password, GeneralBL.ApplicationId);

                CurrentStep = "Sync Server Time";
                // TimerCounter % 1 is always 0, so the server time is synced on every tick.
                if (TimerCounter % 1 == 0 && DataSyncronisationBL.SyncServerTime(userId) == Enums.SyncServerTimeResult.IncorrectTime)
                    backgroundNotifications.Add(CreateNotification(userId, NotificationTypes.DeviceTimeIncorrect, string.Empty));
                
                CurrentStep = "Negative Stock";
                if (TimerCounter%12 == 0)
                {
                    NegativeStock = StockBL.GetNegativeStockCount(userId);
                    if(NegativeStock > 0)
                        backgroundNotifications.Add(CreateNotification(userId, NotificationTypes.NegativeStock, NegativeStock.ToString()));
                }
                
                CurrentStep = "Pending Deliveries";
                if (TimerCounter % 12 == 0)
                {
                    PendingDeliveries = StockBL.PendingDeliveriesCount(userId);
                    if (PendingDeliveries > 0 )
                    {
                        // On later multiples of 12 any positive count is reported; on tick 0 it is
                        // reported only if it changed, e.g. after ResetCounter with 2 deliveries
                        // still pending and InternalDeliveryCount 2, no duplicate is raised.
                        if (TimerCounter != 0 || InternalDeliveryCount != PendingDeliveries)
                            backgroundNotifications.Add(CreateNotification(userId, NotificationTypes.PendingDeliveries, PendingDeliveries.ToString()));
                    }
                    // Stored even when zero, so the next tick-0 check compares against the latest
                    // count.
                    InternalDeliveryCount = PendingDeliveries;
                }

                CurrentStep = "Released Jobs";
                if (TimerCounter % 3 == 0)
                {
                    ReleasedJobs = JobBL.GetReleasedJobCount(userId);
                    if(ReleasedJobs > 0)
                        backgroundNotifications.Add(CreateNotification(userId, NotificationTypes.ReleasedJobs, ReleasedJobs.ToString()));
                }

                CurrentStep = "Upload Jobs";
                if(TimerCounter%6 == 0)
                {
                    var jobStatuses = JobBL.FindJobStatusByUserId(userId);
                    // One notification covers all jobs, raised when at least one is Completed or
                    // Aborted.
                    if(jobStatuses.Contains(JobBL.JobStatus.Completed) || jobStatuses.Contains(JobBL.JobStatus.Aborted))
                        backgroundNotifications.Add(CreateNotification(userId, NotificationTypes.UploadJobs, string.Empty));
                }

                // The clock-in check only runs when the TimeManagementMenu configuration value
                // equals 1.
                if (UserBL.GetUserConfigurationValue((int)UserBL.UserPdaConfigurationTypes.TimeManagementMenu, userId, 0) == 1)
                {
                    CurrentStep = "Sync Timing Information";
                    // Short-circuit order matters: HasClockedIn is queried only on every third
                    // tick and only when SyncTimingInformation returns true.
                    if (TimerCounter % 3 == 0 && DataSyncronisationBL.SyncTimingInformation(userId) && !UserBL.HasClockedIn(userId))
                        backgroundNotifications.Add(CreateNotification(userId,NotificationTypes.ClockInRequired, string.Empty));
                }

                CurrentStep = "Device Location";
                if(TimerCounter % 2 == 0)
                {
                    // Task.Run(...).Result blocks this thread until the location arrives; a
                    // failure surfaces as an AggregateException, so it reaches the general catch
                    // even if the inner error is a WebException.
                    var location = Task<GeoLocationResult>.Run(() => Platform.GetLocation()).Result;
                    if(location != null)
                    {
                        UserBL.SaveUserLocation(userId, location, GeoLocationResult.LocationTypes.OnStarS);
                    }
                }
           
                CurrentStep = "Phone Information";
                if (TimerCounter%24 == 0)
                {
                    var phoneInformation = Platform.GetPhoneInformation();
                    DataSyncronisationBL.UploadDeviceInformation(userId, phoneInformation);
                }

                CurrentStep = "Software Version";
                string remoteVersion;
                // UpdateRequired, and so the assignment of remoteVersion, runs only every 24th
                // tick; the remote version becomes the notification value.
                if (TimerCounter%24 == 0 && DataSyncronisationBL.UpdateRequired(userId, out remoteVersion))
                    backgroundNotifications.Add(CreateNotification(userId, NotificationTypes.NewVersionRequired, remoteVersion));

                CurrentStep = "Clear Job Filters";
                // The > 0 test stops both prompts firing on the first tick, where 0 % 24 and 0 %
                // 72 are also 0; they fire on calls 25, 49, ... and 73, 145, ...
                if (NonResetTimerCounter % 24 == 0 && NonResetTimerCounter>0)
                    backgroundNotifications.Add(CreateNotification(userId, NotificationTypes.ClearJobFilters, string.Empty));

                CurrentStep = "Restart Sidekick";
                if (NonResetTimerCounter % 72 == 0 && NonResetTimerCounter > 0)
                    backgroundNotifications.Add(CreateNotification(userId, NotificationTypes.RestartSidekick, string.Empty));

                CurrentStep = "Generate Notifications";
                var unreadUserNotifications = UserBL.FindUnreadNoficationsByUserId(userId);
                foreach (var unreadNotification in unreadUserNotifications)
                {
                    // Matching is by type only; once a match is updated the new notification is
                    // removed, so a second unread notification of the same type finds nothing and
                    // keeps its old DateLastReminded.
                    var existingNotification = backgroundNotifications.FirstOrDefault(n => n.NotificationTypeId == unreadNotification.NotificationTypeId);
                    if (existingNotification != null)
                    {
                        unreadNotification.DateLastReminded = existingNotification.DateLastReminded;
                        // If the update fails the new notification stays in the list and is
                        // inserted as a fresh row.
                        if (UserBL.Update(unreadNotification))
                            backgroundNotifications.Remove(existingNotification);
                    }
                }

                if (backgroundNotifications.Any())
                    UserBL.Insert(backgroundNotifications);

                // Reached only when every step succeeded; an exception skips both increments.
                TimerCounter++;
                NonResetTimerCounter++;
            }
            catch (WebException)
            {
                // Network failures are not logged; the partly built list is returned, and if the
                // failure came before the insert those notifications were never stored.
                return backgroundNotifications;
            }
            catch (Exception e)
            {
                // Any other error is logged with the current step name, then the partial list is
                // returned the same way.
                Logging.SaveException(e, new[]{string.Format("Current Step: {0}", CurrentStep) });
            }
            return backgroundNotifications;
        }

        /// <summary>
        /// Only TimerCounter restarts, so every periodic step fires again on the next call;
        /// NonResetTimerCounter is untouched.
        /// </summary>
        public static void ResetCounter()
        {
            TimerCounter = 0;
        }

        /// <summary>
        /// Both dates use the local clock, so a fresh notification counts as just reminded.
        /// </summary>
        private static UserNotificationDTO CreateNotification(int userId, NotificationTypes notificationType, string notificationValue)
        {
            return new UserNotificationDTO()
                {
                    DateCreated = DateTime.Now,
                    DateLastReminded = DateTime.Now,
                    HasBeenAcknowledged = false,
                    NotificationTypeId = (int)notificationType,
                    UserId = userId,
                    NotificationValue = notificationValue
                };
        }

        /// <summary>
        /// Members take implicit values 0 to 8 in declaration order and those numbers are stored as
        /// NotificationTypeId, so reordering or inserting members changes what saved rows mean.
        /// </summary>
        public enum NotificationTypes
        {
            NegativeStock,
            PendingDeliveries,
            ReleasedJobs,
            UploadJobs,
            ClockInRequired,
            NewVersionRequired,
            RestartSidekick,
            ClearJobFilters,
            DeviceTimeIncorrect
        }
    }
}

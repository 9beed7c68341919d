/*
 * Shows user notifications in NotificationListItem rows through the NotificationListItemViewHolder
 * declared below, which the adapter stores in each row's Tag. For every notification, the type
 * name, icon and description are chosen from its NotificationTypeId through
 * ScheduledTasksBL.NotificationTypes. The date is shortened relative to today, and the status
 * reads Read or Not Read from HasBeenAcknowledged. GetNotificationDescription is internal, so
 * other code in the assembly can produce the same wording.
 */
namespace RalviNia.Pda.Sidekick.Adapters.ViewHolders
{
    using System;
    using System.Collections.Generic;

    using Android.App;
    using Android.Views;
    using Android.Widget;

    using RalviNia.Pda.Sidekick.Common.TransferObjects;
    using RalviNia.Pda.Sidekick.Core.BL;

    public class NotificationAdapter : BaseAdapter<UserNotificationDTO>
    {
        #region Properties

        private Activity Context { get; set; }

        private IList<UserNotificationDTO> Notifications { get; set; }

        #endregion

        #region Constructors and Destructors

        public NotificationAdapter(Activity context, IList<UserNotificationDTO> notifications)
        {
            Context = context;
            Notifications = notifications;
        }

        #endregion

        #region Public Methods and Operators

        public override int Count
        {
            get
            {
                return Notifications.Count;
            }
        }

        public override UserNotificationDTO this[int position]
        {
            get
            {
                return Notifications[position];
            }
        }

        public override long GetItemId(int position)
        {
            // The notification's Id becomes the row id.
            return Notifications[position].Id;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = Notifications[position];

            var view = convertView;
            NotificationListItemViewHolder viewHolder;
            if (view == null)
            {
                // A new row gets a new holder in its Tag; a recycled row is expected to carry one,
                // as the cast in the else branch assumes.
                view = Context.LayoutInflater.Inflate(Resource.Layout.NotificationListItem, parent, false);
                viewHolder = new NotificationListItemViewHolder(view);
                view.Tag = viewHolder;
            }
            else
            {
                viewHolder = (NotificationListItemViewHolder)view.Tag;
            }

            // Casting the id to the enum and calling ToString gives the member name; an id with no
            // matching member prints as its number.
            viewHolder.NotificationType.Text = ((ScheduledTasksBL.NotificationTypes)item.NotificationTypeId).ToString();
            viewHolder.NotificationIcon.SetImageResource(GetNotificationIcon(item.NotificationTypeId));
            viewHolder.NotificationDescription.Text = GetNotificationDescription(item);
            viewHolder.NotificationDate.Text = GetNotificationDate(item);
            // The status is rewritten on every call, so a recycled row does not keep the read
            // state of the notification it showed before.
            viewHolder.Status.Text = item.HasBeenAcknowledged ? "Read" : "Not Read";
            return view;
        }

        #endregion

        #region Methods

        private static string GetNotificationDate(UserNotificationDTO notification)
        {
            // Compares only the calendar date with the device's local today. A reminder from today
            // shows as a time in the current culture's short format; any other day, earlier or
            // later, shows as the day number and the abbreviated month name.
            if (notification.DateLastReminded.Date == DateTime.Today)
            {
                return notification.DateLastReminded.ToShortTimeString();
            }
            return notification.DateLastReminded.ToString("d MMM");
        }

        /// <summary>
        /// NotificationValue fills the number for the four count-based types, so a NegativeStock
        /// value of 3 reads "You have 3 instances of negative stock". The other listed types have
        /// fixed text, and unlisted types get an empty string.
        /// </summary>
        internal static string GetNotificationDescription(UserNotificationDTO notification)
        {
            switch (notification.NotificationTypeId)
            {
                case (int)ScheduledTasksBL.NotificationTypes.NegativeStock:
                    return string.Format("You have {0} instances of negative stock", notification.NotificationValue);
                case (int)ScheduledTasksBL.NotificationTypes.PendingDeliveries:
                    return string.Format("{0} deliveries are on there way / ready to collect", notification.NotificationValue);
                case (int)ScheduledTasksBL.NotificationTypes.ReleasedJobs:
                    return string.Format("{0} jobs are ready to download", notification.NotificationValue);
                case (int)ScheduledTasksBL.NotificationTypes.UploadJobs:
                    return string.Format("{0} jobs are ready to be uploaded", notification.NotificationValue);
                case (int)ScheduledTasksBL.NotificationTypes.ClockInRequired:
                    return "No clockin has been recorded today";
                case (int)ScheduledTasksBL.NotificationTypes.NewVersionRequired:
                    return "A new version is ready to download!";
                case (int)ScheduledTasksBL.NotificationTypes.RestartSidekick:
                    return "It is suggested you restart the application";
                case (int)ScheduledTasksBL.NotificationTypes.ClearJobFilters:
                    return "Job filters may hide new jobs - clear them regularly";
                case (int)ScheduledTasksBL.NotificationTypes.DeviceTimeIncorrect:
                    return "The device time appears incorrect";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// PendingDeliveries and RestartSidekick share the refresh icon. Unlisted types get the
        /// blank icon, so a recycled row does not keep an older icon.
        /// </summary>
        private static int GetNotificationIcon(int notificationTypeId)
        {
            switch (notificationTypeId)
            {
                case (int)ScheduledTasksBL.NotificationTypes.NegativeStock:
                    return Resource.Drawable.ic_error_grey_400_48dp;
                case (int)ScheduledTasksBL.NotificationTypes.PendingDeliveries:
                    return Resource.Drawable.ic_refresh_grey_400_48dp;
                case (int)ScheduledTasksBL.NotificationTypes.ReleasedJobs:
                    return Resource.Drawable.ic_file_download_grey_400_48dp;
                case (int)ScheduledTasksBL.NotificationTypes.UploadJobs:
                    return Resource.Drawable.ic_file_upload_grey_400_48dp;
                case (int)ScheduledTasksBL.NotificationTypes.ClockInRequired:
                    return Resource.Drawable.ic_alert_orange;
                case (int)ScheduledTasksBL.NotificationTypes.NewVersionRequired:
                    return Resource.Drawable.ic_system_update_grey_400_48dp;
                case (int)ScheduledTasksBL.NotificationTypes.RestartSidekick:
                    return Resource.Drawable.ic_refresh_grey_400_48dp;
                case (int)ScheduledTasksBL.NotificationTypes.ClearJobFilters:
                    return Resource.Drawable.ic_delete_grey_400_48dp;
                case (int)ScheduledTasksBL.NotificationTypes.DeviceTimeIncorrect:
                    return Resource.Drawable.ic_alarm_clock_grey_400_48dp;
                default:
                    return Resource.Drawable.ic_blank;
            }
        }

        #endregion
    }

    /// <summary>
    /// Derives from Java.Lang.Object so the adapter above can store it in a View's Tag. Its fields
    /// are public and writable, and the View constructor fills them.
    /// </summary>
    public class NotificationListItemViewHolder : Java.Lang.Object
    {
        #region Constructors and Destructors

        /// <summary>
        /// Leaves all fields null.
        /// </summary>
        public NotificationListItemViewHolder()
        {
        }

        /// <summary>
        /// Each lookup returns null when the inflated layout lacks that id.
        /// </summary>
        public NotificationListItemViewHolder(View parent)
        {
            SlaLayout = parent.FindViewById<LinearLayout>(Resource.Id.relative_sla);
            NotificationType = parent.FindViewById<TextView>(Resource.Id.txtNotificationType);
            NotificationDescription = parent.FindViewById<TextView>(Resource.Id.txtNotificationDescription);
            NotificationIcon = parent.FindViewById<ImageView>(Resource.Id.imgNotificationIcon);
            Status = parent.FindViewById<TextView>(Resource.Id.txtNotificationStatus);
            NotificationDate = parent.FindViewById<TextView>(Resource.Id.txtNotificationDate);
        }

        #endregion

        #region Public Fields

        public LinearLayout SlaLayout;

        public TextView NotificationType;

        public TextView NotificationDescription;

        public TextView Status;

        public ImageView NotificationIcon;

        public TextView NotificationDate;

        #endregion
    }
}

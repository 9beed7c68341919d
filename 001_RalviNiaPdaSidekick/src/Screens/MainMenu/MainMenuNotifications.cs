/*
 * Shows the logged-in user's notifications in a list. Tapping one marks it acknowledged, stores
 * its type and opens a dialog chosen by that type. The dialog gets this fragment as its target, so
 * its button press comes back through Action, which uses the stored type to start the matching
 * screen. That type is the only state carried between the tap and the dialog result. It is written
 * to the saved-state bundle and read back in OnCreateView, so a recreated fragment still knows
 * which screen to open.
 */
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using RalviNia.Pda.Sidekick.Adapters.ViewHolders;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Screens.Dialogs;
using Environment = Android.OS.Environment;
using ListFragment = Android.Support.V4.App.ListFragment;
using DialogFragment = Android.Support.V4.App.DialogFragment;

namespace RalviNia.Pda.Sidekick.Screens.MainMenu
{
	[Activity(Label = "Notifications", Icon = "@drawable/SIconNotificationsupport")]
	public class MainMenuNotifications : ListFragment, IDialogAction
	{
		private NotificationAdapter Adapter { get; set; }
		private ListView NavigationList { get; set; }
		private View CurrentView { get; set; }
		/// <summary>
		/// Holds the tapped notification's type id, not its list position, and Action switches on
		/// it; for example, type 1 leads to the stock management screen.
		/// </summary>
		private int SelectedNotification { get; set; }
		/// <summary>
		/// Read from preferences on every access rather than cached.
		/// </summary>
		private int UserId { get { return PreferenceManager.GetLoggedInUserId(Activity); } }
		
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			CurrentView = inflater.Inflate(Resource.Layout.MainMenuNotifications, container, false);

			// Read before RefreshData so that Action still has the type last tapped after the
			// fragment is recreated.
			if (savedInstanceState != null && savedInstanceState.ContainsKey("SelectedNotification"))
			{
				SelectedNotification = savedInstanceState.GetInt("SelectedNotification");
			}

			RefreshData();
			
			return CurrentView;            
		}

		/// <summary>
		/// Reloads the user's notifications and replaces the adapter, so the list reflects
		/// acknowledgement changes; called on creation and after each acknowledgement.
		/// </summary>
		private void RefreshData()
		{
			var notifications = UserBL.FindNoficationsByUserId(UserId);

			Adapter = new NotificationAdapter(Activity, notifications);

			NavigationList = CurrentView.FindViewById<ListView>(Android.Resource.Id.List);
			NavigationList.Adapter = Adapter;
		}

		public override void OnListItemClick(ListView l, View v, int position, long id)
		{
			base.OnListItemClick(l, v, position, id);

			// The row id supplied by the adapter is used as the notification id, narrowed to int.
			var currentNotification = UserBL.FindNotificationById((int) id);

			// Only unacknowledged notifications are written back. The list is refreshed even when
			// the update fails, after the failure toast.
			if (currentNotification.HasBeenAcknowledged == false)
			{
				currentNotification.HasBeenAcknowledged = true;

				if (UserBL.Update(currentNotification) == false)
				{
					Toast.MakeText(Activity, Resources.GetString(Resource.String.ProgressUploadFAILED), ToastLength.Short).Show();
				}

				RefreshData();
			}

			SelectedNotification = currentNotification.NotificationTypeId;

			var dialog = GetNotificationMessage(SelectedNotification);
			// Making this fragment the target lets the dialog call back into Action with the
			// pressed button.
			dialog.SetTargetFragment(this, 0);
			dialog.Show(FragmentManager, "notificationFragment");
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			try
			{
				outState.PutInt("SelectedNotification", SelectedNotification);
			}
			catch (System.Exception ex)
			{
				Logging.SaveException(ex);
			}
		}

		/// <summary>
		/// Maps types 0 to 8 to a message and button labels; for example, type 2 gives the
		/// pending-upload message with TakeMeto and Cancel. Type 6 and any unlisted value get only
		/// an OK button, and unlisted values show the generic message.
		/// </summary>
		private DialogFactory GetNotificationMessage(int notificationType)
		{
			switch (notificationType)
			{
				case 0:
					return DialogFactory.CreateInstance(Resources.GetString(Resource.String.Notification), Resources.GetString(Resource.String.NotificationLowStockLevel), Resources.GetString(Resource.String.TakeMeto), Resources.GetString(Resource.String.CloseApplicationAndContinue));
					
				case 1:
					return DialogFactory.CreateInstance(Resources.GetString(Resource.String.Notification), Resources.GetString(Resource.String.NotificationCriticalLowStockLevel), Resources.GetString(Resource.String.TakeMeto), Resources.GetString(Resource.String.CloseApplicationAndContinue));
					
				case 2:
					return DialogFactory.CreateInstance(Resources.GetString(Resource.String.Notification), Resources.GetString(Resource.String.NotificationTasksPendingForUpload), Resources.GetString(Resource.String.TakeMeto), Resources.GetString(Resource.String.Cancel));
					
				case 3:
					return DialogFactory.CreateInstance(Resources.GetString(Resource.String.Notification), Resources.GetString(Resource.String.NotificationTasksNeedAttention), Resources.GetString(Resource.String.TakeMeto), Resources.GetString(Resource.String.Cancel));
					
				case 4:
					return DialogFactory.CreateInstance(Resources.GetString(Resource.String.Notification), Resources.GetString(Resource.String.NotificationIntervalClockins), Resources.GetString(Resource.String.TakeMeto), Resources.GetString(Resource.String.Ok));

				case 5:
					return DialogFactory.CreateInstance(Resources.GetString(Resource.String.Notification), Resources.GetString(Resource.String.NotificationNewappAvailable), Resources.GetString(Resource.String.TakeMeto), "Play Store");

				case 6:
					return DialogFactory.CreateInstance(Resources.GetString(Resource.String.Notification), Resources.GetString(Resource.String.NotificationNewMessage), Resources.GetString(Resource.String.Ok));

				case 7:
					return DialogFactory.CreateInstance(Resources.GetString(Resource.String.Notification), Resources.GetString(Resource.String.NotificationQaAssigned), Resources.GetString(Resource.String.TakeMeto), Resources.GetString(Resource.String.Cancel));

				case 8:
					return DialogFactory.CreateInstance(Resources.GetString(Resource.String.Notification), Resources.GetString(Resource.String.NotificationSetDateTime), Resources.GetString(Resource.String.TakeMeto), Resources.GetString(Resource.String.CloseApplicationAndContinue));
			}

			return DialogFactory.CreateInstance(Resources.GetString(Resource.String.Notification), Resources.GetString(Resource.String.NotificationGenericMessage), Resources.GetString(Resource.String.Ok));
		}

		public void Action(DialogFragment sender, DialogSource source, string result)
		{
			// Positive and Neutral presses only close the dialog; any other source navigates
			// according to SelectedNotification.
			if (source == DialogSource.Positive || source == DialogSource.Neutral)
			{
				return;
			}

			switch (SelectedNotification)
			{
				case 0:
				case 1:
					StartActivity(IntentFactory.StockManagementScreen(Activity));
					break;

				case 2:
				case 3:
				case 7:
					StartActivity(IntentFactory.JobManagementScreen(Activity, false));
					break;

				case 4:
					StartActivity(IntentFactory.TimeManagementScreen(Activity));
					break;

				case 5:
					StartActivity(IntentFactory.ApplicationManagementScreen(Activity));
					break;

				// Type 6 has no screen to open, and types not listed fall through the switch and
				// do nothing.
				case 6:
					break;

				case 8:
					// Type 8 opens the system date settings rather than an app screen.
					StartActivity(new Android.Content.Intent(Android.Provider.Settings.ActionDateSettings));
					break;
			}

			return;
		}
	}
}

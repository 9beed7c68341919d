/*
 * Shows the address and phone number of a job's outlet in a dialog, with three buttons: call the
 * outlet, get directions to its post code, or open the job. OnCreateView loads the outlet through
 * OutletBL from the OutletId argument, fills the address fields and wires the buttons. Details
 * reports DialogSource.ViewJob with the job id to the target fragment. Directions wait for a
 * location fix before starting a navigation intent. Failures are logged through Logging and shown
 * as toasts rather than thrown.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL;

namespace RalviNia.Pda.Sidekick.Screens.Dialogs
{
    public class JobSelectionDialog : Android.Support.V4.App.DialogFragment
    {
        private View CurrentView { get; set; }
        private Button CallButton { get; set; }
        private Button NavigationButton { get; set; }
        private Button DetailsButton { get; set; }
        private OutletDTO Outlet { get; set; }

        public static JobSelectionDialog CreateInstance(int jobId, int outletId)
        {
            var frag = new JobSelectionDialog();
            var bundle = new Bundle();

            bundle.PutInt("JobId", jobId);
            bundle.PutInt("OutletId", outletId);

            frag.Arguments = bundle;

            return frag;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            CurrentView = inflater.Inflate(Resource.Layout.JobDetailForm, container, false);

            var jobId = Arguments.GetInt("JobId");
            // The title is the caption followed by the job id, e.g. the caption then " - 42" for
            // job 42.
            Dialog.SetTitle(string.Format("{0} - {1}", Resources.GetString(Resource.String.StopSelectionTitle), jobId));

            var outletId = Arguments.GetInt("OutletId");
            Outlet = OutletBL.FindById(outletId);

            // With no outlet, the view is returned with empty fields and no handlers on the
            // buttons, so pressing them does nothing.
            if (Outlet == null)
            {
                Logging.SaveException(new ApplicationException(string.Format("Outlet {0} was null when trying to populate job information!", outletId)));
                Toast.MakeText(Activity, Resources.GetString(Resource.String.JobInformationNotAvailable), ToastLength.Short)
                         .Show();

                return CurrentView;
            }

            PopulateAddressTab(CurrentView, Outlet);

            CallButton = CurrentView.FindViewById<Button>(Resource.Id.btnCall);
            NavigationButton = CurrentView.FindViewById<Button>(Resource.Id.btnDirections);
            DetailsButton = CurrentView.FindViewById<Button>(Resource.Id.btnDetails);

            // The lambda reads Outlet when the button is pressed, not when it is wired.
            CallButton.Click += (sender, args) => StartActivity(IntentFactory.MakePhoneCall(Outlet.PhoneNumber));

            NavigationButton.Click += Directions_Click;
            DetailsButton.Click += DetailsButton_Click;

            return CurrentView;
        }

        /// <summary>
        /// Requires a target fragment implementing IDialogAction, since TargetFragment is cast
        /// directly. The job id is sent as a string such as "42".
        /// </summary>
        private void DetailsButton_Click(object sender, EventArgs e)
        {
            ((IDialogAction)TargetFragment).Action(this, DialogSource.ViewJob, Arguments.GetInt("JobId").ToString());
        }
        
        private void Directions_Click(object sender, EventArgs e)
        {
            try
            {
                // Without a post code there is no destination, so an alert is shown and no
                // location is requested.
                if (string.IsNullOrEmpty(Outlet.PostCode))
                {
                    DialogManager.DisplayNeutralAlert(Activity, Resources.GetString(Resource.String.WarningTitle),
                        Resources.GetString(Resource.String.NoPostCodeCaption));
                    return;
                }

                // Indeterminate progress dialog with an empty title; it stays open until the
                // location task's continuation runs.
                var progress = ProgressDialog.Show(Activity, "", Resources.GetString(Resource.String.AwaitingLocationFix), true);

                // The continuation runs on the scheduler captured here from the click handler's
                // context, so it can start the activity and show toasts.
                Platform.GetLocation()
                    .ContinueWith(t =>
                    {
                        try
                        {
                            // A null location passes null latitude and longitude together with the
                            // post code. If the location task faulted, reading t.Result throws,
                            // and the catch below handles it.
                            var intent = IntentFactory.NavigationIntent(
                                t.Result == null ? (double?)null : t.Result.Latitude,
                                t.Result == null ? (double?)null : t.Result.Longitude,
                                Outlet.PostCode);

                            StartActivity(intent);
                        }
                        catch (Exception ex)
                        {
                            Logging.SaveException(ex);

                            Toast.MakeText(Activity, Resources.GetString(Resource.String.UnableToLaunchNavigation),
                                         ToastLength.Short)
                                .Show();
                        }

                        // This sits after the try/catch, so the progress dialog closes whether or
                        // not navigation started.
                        if (progress != null) progress.Dismiss();
                    }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch (Exception ex)
            {
                // Catches failures raised before the continuation is scheduled, such as a null
                // Outlet or GetLocation throwing synchronously.
                Logging.SaveException(ex, string.Format("Outlet Id: {0}", Outlet == null ? "NULL" : Outlet.Id.ToString()));

                Toast.MakeText(Activity, Resources.GetString(Resource.String.NavigationError),
                                         ToastLength.Short)
                    .Show();
            } 
        }

        private void PopulateAddressTab(View view, OutletDTO outlet)
        {
            try
            {
                var txtOutletName = view.FindViewById<TextView>(Resource.Id.txtOutletName);
                var txtAddressOne = view.FindViewById<TextView>(Resource.Id.txtAddressLineOne);
                var txtAddressTwo = view.FindViewById<TextView>(Resource.Id.txtAddressLineTwo);
                var txtAddressThree = view.FindViewById<TextView>(Resource.Id.txtAddressLineThree);
                var txtAddressFour = view.FindViewById<TextView>(Resource.Id.txtAddressLineFour);
                var txtPhoneNumber = view.FindViewById<TextView>(Resource.Id.txtPhoneNumber);
                
                txtOutletName.Text = outlet.Name;
                txtAddressOne.Text = outlet.AddressOne;
                txtAddressTwo.Text = outlet.AddressTwo;
                txtAddressThree.Text = outlet.AddressThree;
                // The fourth address line shows the post code.
                txtAddressFour.Text = outlet.PostCode;
                txtPhoneNumber.Text = outlet.PhoneNumber;

                // Each field is hidden with Gone when it is empty, so blank address lines take no
                // space.
                txtOutletName.Visibility = (string.IsNullOrEmpty(txtOutletName.Text)) ? ViewStates.Gone : ViewStates.Visible;
                txtAddressOne.Visibility = (string.IsNullOrEmpty(txtAddressOne.Text)) ? ViewStates.Gone : ViewStates.Visible;
                txtAddressTwo.Visibility = (string.IsNullOrEmpty(txtAddressTwo.Text)) ? ViewStates.Gone : ViewStates.Visible;
                txtAddressThree.Visibility = (string.IsNullOrEmpty(txtAddressThree.Text)) ? ViewStates.Gone : ViewStates.Visible;
                txtAddressFour.Visibility = (string.IsNullOrEmpty(txtAddressFour.Text)) ? ViewStates.Gone : ViewStates.Visible;
                txtPhoneNumber.Visibility = (string.IsNullOrEmpty(txtPhoneNumber.Text)) ? ViewStates.Gone : ViewStates.Visible;
            }
            catch (Exception ex)
            {
                // Errors are logged with the outlet id and swallowed; any fields not yet filled
                // keep their layout defaults.
                Logging.SaveException(ex, string.Format("Outlet Id: {0}", outlet == null ? "NULL" : outlet.Id.ToString()));
            }
        }
    }
}

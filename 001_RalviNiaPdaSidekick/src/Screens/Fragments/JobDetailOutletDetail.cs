/*
 * Shows the outlet address and phone number for one job, and offers driving directions and a phone
 * call from them. The job id comes from the constructor or, after recreation, from saved state;
 * OnCreateView then looks up the job and its outlet and fills the address views. The outlet found
 * there is kept in the Outlet property and read again by the directions click handler, so
 * directions depend on Populate having found it. Lookup failures are logged, and the views keep
 * whatever text the layout inflated with.
 */
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core;
using RalviNia.Pda.Sidekick.Core.BL;
using Fragment = Android.Support.V4.App.Fragment;
using Android.App;
using System;
using RalviNia.Pda.Sidekick.Screens.Dialogs;
using System.Threading.Tasks;

namespace RalviNia.Pda.Sidekick.Screens.Fragments
{
    [Activity(Label = "My Activity")]
    public class JobDetailOutletDetail : Fragment
    {
        public JobDetailOutletDetail() { }

        public JobDetailOutletDetail(int jobId)
        {
            JobId = jobId;
        }

        private int JobId { get; set; }
        private OutletDTO Outlet { get; set; }
        private Button Directions { get; set; }
        private ImageView PhoneCall { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // On first creation savedInstanceState is null and the id set by the constructor is
            // kept. After recreation the framework builds the fragment with the parameterless
            // constructor, so the id must come back from the bundle, with the current value as the
            // default.
            JobId = savedInstanceState == null ? JobId : savedInstanceState.GetInt("JobId", JobId); 
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.JobDetailOutletDetail, container, false);
            Directions = view.FindViewById<Button>(Resource.Id.Directions);
            Directions.Click += Directions_Click;
            PhoneCall = view.FindViewById<ImageView>(Resource.Id.Outlet_Detail_Phone_Dial);

            // Must run after PhoneCall is found, because PopulateAddressTab throws when PhoneCall
            // is null.
            Populate(view, JobId);

            return view;
        }

        private void Directions_Click(object sender, EventArgs e)
        {
            try
            {
                // A null Outlet, left when Populate failed, throws here and ends in the catch
                // below, which logs it and shows a toast.
                if(string.IsNullOrEmpty(Outlet.PostCode))
                {
                    var dialog = DialogFactory.CreateInstance(Resources.GetString(Resource.String.info), Resources.GetString(Resource.String.outlet_post_code_empty), Resources.GetString(Resource.String.okay));
                    dialog.Show(FragmentManager, "taskError");
                    return;
                }

                var progress = ProgressDialog.Show(Activity, string.Empty, Resources.GetString(Resource.String.finding_location), true);
                // The continuation is scheduled on the captured UI synchronization context, so it
                // can start an activity, show an alert and dismiss the progress dialog.
                Platform.GetLocation().ContinueWith((t) =>
                {
                    // A null location shows an error alert instead of starting navigation.
                    if (t.Result != null)
                    {
                        var i = IntentFactory.NavigationIntent(t.Result.Latitude, t.Result.Longitude, Outlet.PostCode);
                        StartActivity(i);
                    }
                    else
                    {
                        DialogManager.DisplayNeutralAlert(Activity, Resources.GetString(Resource.String.error), Resources.GetString(Resource.String.driving_directions_error));
                    }
                    // Reached on both branches, so the progress dialog closes whether or not a
                    // location was found.
                    progress.Dismiss();
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch(Exception ex)
            {
                // Only exceptions thrown before ContinueWith returns reach here; the continuation
                // runs later, outside this try.
                Logging.SaveException(ex);
                Toast.MakeText(Activity, Resources.GetString(Resource.String.driving_directions_error), ToastLength.Short).Show();
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // Written under the same "JobId" key that OnCreate reads back.
            outState.PutInt("JobId", JobId);
        }

        private void Populate(View view, int jobId)
        {
            try
            {
                // A missing job or outlet is raised as an ApplicationException so the single catch
                // logs it together with the job id; the address views then stay unfilled.
                var job = JobBL.FindById(jobId);
                if (job == null)
                    throw new ApplicationException("Job was null when trying to populate job information!");

                Outlet = OutletBL.FindById(job.OutletId);
                if (Outlet == null)
                    throw new ApplicationException("Outlet was null when trying to populate job information!");

                PopulateAddressTab(view, Outlet);
            }
            catch(Exception ex)
            {
                Logging.SaveException(ex, new String[] { String.Format("Selected Job Id: {0}", jobId) });
            }
        }

        private void PopulateAddressTab(View view, OutletDTO outlet)
        {
            try
            {
                if (view == null)
                    throw new ApplicationException("View was null when it should not be.");
                if (outlet == null)
                    throw new ApplicationException("Outlet was null when it should not be.");
                if (PhoneCall == null)
                    throw new ApplicationException("PhoneCall was null when it should not be.");

                var reference = view.FindViewById<TextView>(Resource.Id.Reference);
                var outletName = view.FindViewById<TextView>(Resource.Id.OutletName);
                var address1 = view.FindViewById<TextView>(Resource.Id.Address1);
                var address2 = view.FindViewById<TextView>(Resource.Id.Address2);
                var address3 = view.FindViewById<TextView>(Resource.Id.Address3);
                var postCode = view.FindViewById<TextView>(Resource.Id.PostCode);
                var phoneNumber = view.FindViewById<TextView>(Resource.Id.PhoneNumber);

                reference.Text = outlet.Reference;
                outletName.Text = outlet.Name;
                address1.Text = outlet.AddressOne;
                address2.Text = outlet.AddressTwo;
                address3.Text = outlet.AddressThree;
                postCode.Text = outlet.PostCode;
                phoneNumber.Text = outlet.PhoneNumber;

                // The lambda captures this outlet; a null phone number is passed on as an empty
                // string.
                PhoneCall.Click += (sender, args) =>
                {
                    StartActivity(IntentFactory.MakePhoneCall(string.IsNullOrEmpty(outlet.PhoneNumber) ? string.Empty : outlet.PhoneNumber));
                };
            }
            catch (Exception ex)
            {
                // Logs -1 as the outlet id when the outlet itself was null.
                Logging.SaveException(ex, new string[] { string.Format("Selected Outlet Id: {0}", outlet == null ? -1 : outlet.Id) });
            }
        }
    }
}

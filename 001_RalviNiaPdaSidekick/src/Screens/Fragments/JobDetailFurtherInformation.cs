/*
 * Fills a "further information" screen with reference, outlet and unit details for one job. JobId
 * is set by the creator, kept across recreation through the instance-state bundle, and used once
 * when the view is inflated. The job and outlet are looked up first, then a second overload writes
 * the fields into the layout's text views. A missing ITL outlet is only logged, and placeholders
 * are shown in its place. A missing job or outlet, or any other failure, is logged and leaves the
 * inflated layout unfilled.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL;
using Fragment = Android.Support.V4.App.Fragment;
using Android.App;

namespace RalviNia.Pda.Sidekick.Screens.Fragments
{
    [Activity(Label = "Further Information")]
    public class JobDetailFurtherInformation : Fragment
    {
        /// <summary>
        /// Must be assigned before the fragment is shown; after recreation the value comes from the
        /// saved bundle in OnCreate.
        /// </summary>
        public int JobId { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // On a fresh start the value set by the creator is kept; when restoring, the saved
            // value is used, with the current one as the fallback if the key is absent.
            JobId = savedInstanceState == null ? JobId : savedInstanceState.GetInt("JobId", JobId);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.JobFurtherInformation, container, false);
            // Data is loaded in the same step that creates the view, so the screen is not
            // refreshed later while the fragment lives.
            Populate(view, JobId);
            return view;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Read back in OnCreate, so a recreated fragment shows the same job.
            outState.PutInt("JobId", JobId);
        }

        private void Populate(Android.Views.View view, int jobId)
        {
            try
            {
                // The job is needed only for its OutletId, which is used for both lookups below.
                var job = JobBL.FindById(jobId);
                if (job == null)
                {
                    // Thrown so that the catch below logs it with the job id, and population
                    // stops.
                    throw new ApplicationException("Job was null when trying to populate further information!");
                }

                var itlOutlet = OutletBL.FindItlOutletById(job.OutletId);
                if (itlOutlet == null)
                {
                    // Logged without throwing: the second overload accepts a null ITL outlet and
                    // shows placeholders.
                    Common.Logging.SaveException(new ApplicationException("Itl outlet was null when trying to populate further information!"), new string[] { jobId.ToString() });
                }

                var outlet = OutletBL.FindById(job.OutletId);
                if (outlet == null)
                {
                    // Unlike the ITL outlet, this record is required, because its Reference fills
                    // the first field.
                    throw new ApplicationException("Outlet was null when trying to populate further information!");
                }

                Populate(view, outlet, itlOutlet);
            }
            catch (System.Exception e)
            {
                // Errors are swallowed here, so the view is still returned to OnCreateView with
                // the layout's default text.
                Common.Logging.SaveException(e, new string[] { jobId.ToString() });
            }
        }

        private void Populate(Android.Views.View view, OutletDTO outlet, ItlOutletDTO itlOutlet)
        {
            try
            {
                var txtReference = view.FindViewById<TextView>(Resource.Id.fragment_job_further_info_LBLREF);
                var txtOutletSize = view.FindViewById<TextView>(Resource.Id.fragment_job_further_info_OUTLETSIZE);
                var txtOutletType = view.FindViewById<TextView>(Resource.Id.fragment_job_further_info_OUTLETTYPE);
                var txtOutletSector = view.FindViewById<TextView>(Resource.Id.fragment_job_further_info_OUTLETSECTOR);
                var txtUnitType = view.FindViewById<TextView>(Resource.Id.fragment_job_further_info_UNITTYPE);
                var txtUnitSize = view.FindViewById<TextView>(Resource.Id.fragment_job_further_info_UNITSIZE);
                var txtUnitManufacturer = view.FindViewById<TextView>(Resource.Id.fragment_job_further_info_UNITMAN);
                var txtNumShelfs = view.FindViewById<TextView>(Resource.Id.fragment_job_further_info_SHELFBOARDS);

                txtReference.Text = outlet.Reference;
                // When no ITL outlet was found, the outlet fields show "-" while the unit fields
                // below are left empty.
                txtOutletSize.Text = itlOutlet != null ? itlOutlet.OutletSize : "-";
                txtOutletType.Text = itlOutlet != null ? itlOutlet.OutletType : "-";
                txtOutletSector.Text = itlOutlet != null ? itlOutlet.OutletSector : "-";
                txtUnitType.Text = itlOutlet != null ? itlOutlet.UnitType : string.Empty;
                txtUnitSize.Text = itlOutlet != null ? itlOutlet.UnitSize : string.Empty;
                txtUnitManufacturer.Text = itlOutlet != null ? itlOutlet.Manufacturer : string.Empty;
                txtNumShelfs.Text = itlOutlet != null ? itlOutlet.NumberOfShelves.ToString() : string.Empty;
            }
            catch (Exception e)
            {
                // The log entry names the ITL outlet's OutletId when there is one, otherwise
                // "Outlet is null".
                Common.Logging.SaveException(e, new string[] { itlOutlet == null ? "Outlet is null" : string.Format("Outlet Id: {0}", itlOutlet.OutletId) });
            }
        }
    }
}

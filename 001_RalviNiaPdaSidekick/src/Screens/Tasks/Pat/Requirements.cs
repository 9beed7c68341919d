/*
 * Edits the pre-test requirement of the PAT test held by the host activity, which must implement
 * IPatUpdatedListener. Each change is written straight into Listener.PatTest and followed by
 * OnUpdated. Every control is disabled when the host asks for all controls to be off. The expiry
 * date row is shown only for reasons that TaskBL says need one.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Core.BL.Common;
using RalviNia.Pda.Sidekick.Screens.Fragments;
using Fragment = Android.Support.V4.App.Fragment;

namespace RalviNia.Pda.Sidekick.Screens.Tasks.Pat
{
    /// <summary>
    /// The step before the PAT test: the reason, the expiry date when the reason needs one, and the unit code.
    /// </summary>
    public class Requirements : Fragment, DatePickerDialog.IOnDateSetListener
    {
        private IPatUpdatedListener Listener
        {
            get { return (IPatUpdatedListener)Activity; }
        }

        private TextView ExpiryDate { get; set; }
        private Button SelectExpiryDate { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.PatRequirements, container, false);
            var patTest = Listener.PatTest;
            var enabled = !Listener.DisableAllControls;

            var reasons = TaskBL.GetPatRequirementReasons();
            var adapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleSpinnerItem, reasons);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);

            var reason = view.FindViewById<Spinner>(Resource.Id.spnPatRequirement);
            reason.Adapter = adapter;
            // Spinner positions are cast to and from PatTestResults.Requirements, so the reason
            // list must be in that enum's order.
            reason.SetSelection((int)patTest.PreStepRequirement);
            reason.Enabled = enabled;
            reason.ItemSelected += (sender, args) =>
            {
                // A selection matching the stored reason, such as the one from the initial
                // SetSelection, changes nothing and raises no update.
                if (patTest.PreStepRequirement == (PatTestResults.Requirements)args.Position)
                {
                    return;
                }

                patTest.PreStepRequirement = (PatTestResults.Requirements)args.Position;
                ShowExpiryDate(reasons[args.Position]);
                Listener.OnUpdated();
            };

            ExpiryDate = view.FindViewById<TextView>(Resource.Id.txtPatExpiryDate);
            SelectExpiryDate = view.FindViewById<Button>(Resource.Id.btnPatExpiryDate);
            // Dates show as two-digit day, two-digit month and four-digit year, separated by
            // slashes; with no date the field is empty.
            ExpiryDate.Text = patTest.ExpiryDate.HasValue ? patTest.ExpiryDate.Value.ToString("dd/MM/yyyy") : string.Empty;
            SelectExpiryDate.Enabled = enabled;
            // The picker opens on the stored expiry date, or on today when there is none, and
            // reports back through OnDateSet.
            SelectExpiryDate.Click += (sender, args) => new DatePickerFragment(this, patTest.ExpiryDate ?? DateTime.Today).Show(Activity.SupportFragmentManager, "datePicker");
            // Must run after ExpiryDate and SelectExpiryDate are found, since it sets their
            // visibility.
            ShowExpiryDate(reasons[(int)patTest.PreStepRequirement]);

            var unitCode = view.FindViewById<EditText>(Resource.Id.txtPatUnitCode);
            unitCode.Text = patTest.UnitCode;
            unitCode.Enabled = enabled;
            // Every text change is written to the test and raises an update, so one update fires
            // per keystroke.
            unitCode.TextChanged += (sender, args) =>
            {
                patTest.UnitCode = unitCode.Text;
                Listener.OnUpdated();
            };

            return view;
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's month is zero-based, so a monthOfYear of 0 becomes January through the
            // + 1.
            Listener.PatTest.ExpiryDate = new DateTime(year, monthOfYear + 1, dayOfMonth);
            ExpiryDate.Text = Listener.PatTest.ExpiryDate.Value.ToString("dd/MM/yyyy");
            Listener.OnUpdated();
        }

        private void ShowExpiryDate(string reason)
        {
            // Hiding the row leaves any expiry date already set on the test in place.
            var visibility = TaskBL.IsExpiryDateRequired(reason) ? ViewStates.Visible : ViewStates.Gone;
            ExpiryDate.Visibility = visibility;
            SelectExpiryDate.Visibility = visibility;
        }
    }
}

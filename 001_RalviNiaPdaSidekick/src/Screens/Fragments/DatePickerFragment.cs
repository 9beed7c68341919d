/*
 * Shows a date-picker dialog and passes the chosen date on to the fragment that opened it. The
 * calling fragment is stored as the target fragment, and the default date is stored as a string in
 * Arguments. Because both are kept by the framework, a picker that the system rebuilds through the
 * empty constructor still opens on the same date and reports back to the same fragment.
 */
using System;
using System.Globalization;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Widget;
using Fragment = Android.Support.V4.App.Fragment;
using DialogFragment = Android.Support.V4.App.DialogFragment;

namespace RalviNia.Pda.Sidekick.Screens.Fragments
{
    public class DatePickerFragment : DialogFragment, DatePickerDialog.IOnDateSetListener
    {
        private DatePickerDialog.IOnDateSetListener Parent { get { return (DatePickerDialog.IOnDateSetListener)TargetFragment; } }
        /// <summary>
        /// Parsed again on every access from the invariant "yyyy-MM-dd" text written by the
        /// constructor, so the stored string and this format must stay in step.
        /// </summary>
        private DateTime DefaultDate { get { return DateTime.ParseExact(Arguments.GetString("DefaultDate"), "yyyy-MM-dd", CultureInfo.InvariantCulture); } }

        /// <summary>
        /// Needed so the framework can recreate the fragment, which then gets its target and
        /// Arguments back from saved state.
        /// </summary>
        public DatePickerFragment()
        {
            
        }

        public DatePickerFragment(DatePickerDialog.IOnDateSetListener parent, DateTime defaultDate)
        {
            SetTargetFragment((Fragment)parent, 0);
            Arguments = new Bundle();
            Arguments.PutString("DefaultDate", defaultDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {

            // DatePickerDialog counts months from zero, so a March default (Month 3) is passed as
            // 2.
            return new DatePickerDialog(Activity, this, DefaultDate.Year, DefaultDate.Month - 1, DefaultDate.Day);
        }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // With no target fragment set, the chosen date is dropped without notice.
            if(Parent != null)
            {
                Parent.OnDateSet(view, year, monthOfYear, dayOfMonth);
            }
        }
    }
}

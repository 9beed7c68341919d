/*
 * Shows a time-picker dialog and passes the chosen time on to the fragment that opened it. The
 * caller is stored as the target fragment, and the starting hour and minute are stored in
 * Arguments. This lets a picker rebuilt by the framework through the empty constructor start from
 * the same time and report to the same fragment.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Fragment = Android.Support.V4.App.Fragment;
using Android.Text.Format;
using DialogFragment = Android.Support.V4.App.DialogFragment;

namespace RalviNia.Pda.Sidekick.Screens.Fragments
{
    public class TimePickerFragment : DialogFragment, TimePickerDialog.IOnTimeSetListener
    {
        private TimePickerDialog.IOnTimeSetListener Parent { get { return (TimePickerDialog.IOnTimeSetListener)TargetFragment; } }
        /// <summary>
        /// Read from Arguments on each access; the value is whatever hour the constructor stored.
        /// </summary>
        private int SelectedHour { get { return Arguments.GetInt("SelectedHour"); } }
        private int SelectedMin { get { return Arguments.GetInt("SelectedMin"); } }

        /// <summary>
        /// Needed for recreation by the framework, which restores the target and Arguments itself.
        /// </summary>
        public TimePickerFragment()
        {
            
        }

        public TimePickerFragment(TimePickerDialog.IOnTimeSetListener parent, int selectedHour, int selectedMinute)
        {
            SetTargetFragment((Fragment)parent, 0);
            Arguments = new Bundle();
            Arguments.PutInt("SelectedHour", selectedHour);
            Arguments.PutInt("SelectedMin", selectedMinute);
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // The last argument follows the device's 12- or 24-hour setting, so the dialog's
            // layout changes with that setting.
            return new TimePickerDialog(Activity, this, SelectedHour, SelectedMin, DateFormat.Is24HourFormat(Activity));
        }

        public void OnTimeSet(TimePicker view, int hourOfDay, int minute)
        {
            // The chosen time is forwarded only when a target fragment exists; otherwise it is
            // dropped.
            if(Parent != null)
            {
                Parent.OnTimeSet(view, hourOfDay, minute);
            }
        }
    }
}

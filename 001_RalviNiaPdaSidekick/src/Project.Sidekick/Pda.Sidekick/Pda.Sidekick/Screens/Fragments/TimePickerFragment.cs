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
        private TimePickerDialog.IOnTimeSetListener Parent { get; set; }
        private int SelectedHour { get; set; }
        private int SelectedMin { get; set; }

        public TimePickerFragment()
        {
            
        }

        public TimePickerFragment(TimePickerDialog.IOnTimeSetListener parent, int selectedHour, int selectedMinute)
        {
            Parent = parent;
            SelectedHour = selectedHour;
            SelectedMin = selectedMinute;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var fragment = new TimePickerDialog(Activity, this, SelectedHour, SelectedMin, DateFormat.Is24HourFormat(Activity));

            return fragment;
        }

        public void OnTimeSet(TimePicker view, int hourOfDay, int minute)
        {
            if(Parent != null)
            {
                Parent.OnTimeSet(view, hourOfDay, minute);
            }
        }
    }
}

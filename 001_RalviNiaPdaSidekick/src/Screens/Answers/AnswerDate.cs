/*
 * Lets the user pick a date through a DatePickerFragment, and stores the result as dd/MM/yyyy text
 * in invariant culture. That text is itself the answer. The picker opens on the date already
 * shown, or on today when the text does not parse. Every text change reports the answer and its
 * validity to AnswerActivity when one is attached.
 */
using System;
using System.Globalization;
using Android.App;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using RalviNia.Pda.Sidekick.Screens.Fragments;

namespace RalviNia.Pda.Sidekick.Screens.Answers
{
    [Activity(Label = "Date Answer")]
    public class AnswerDate : AnswerFragmentBase, DatePickerDialog.IOnDateSetListener
    {
        private TextView AnswerView { get; set; }
        private Button Select { get; set; }

        public override bool Enabled
        {
            get { return Select.Enabled; }
            set
            {
                Select.Enabled = value;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.screen_answerDate, container, false);
            AnswerView = view.FindViewById<TextView>(Resource.Id.AnswerText);
            Select = view.FindViewById<Button>(Resource.Id.SelectDate);

            AnswerView.TextChanged += Answer_TextChanged;
            Select.Click += Select_Click;

            return view;
        }

        private void Select_Click(object sender, EventArgs e)
        {
            // Passes this fragment, which implements IOnDateSetListener, together with the
            // starting date.
            var dateDisplayFragment = new DatePickerFragment(this, CurrentlySelectedDate() ?? DateTime.Today);
            dateDisplayFragment.Show(FragmentManager, "datePicker");
        }
        
        private void Answer_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.AnswerActivity != null)
            {
                this.AnswerActivity.AnswerChanged(Answer, IsValidAnswer);
            }
        }
            
        protected override string AnswerValue
        {
            get
            {
                return AnswerView.Text;
            }
            set
            {
                // The value is written as given, so text in another format makes the picker fall
                // back to today.
                AnswerView.Text = value;
            }
        }

        public override bool IsValidAnswer { get { return !string.IsNullOrEmpty(AnswerValue); } }

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {            
            // monthOfYear is zero-based, hence the +1. Month 0 and day 5 produce text starting
            // "05/01/".
            AnswerView.Text = new DateTime(year, monthOfYear + 1, dayOfMonth).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
        }

        private DateTime? CurrentlySelectedDate()
        {
            // The exact-format parse fails for empty text or any other layout, and then null is
            // returned.
            if (DateTime.TryParseExact(AnswerView.Text, 
                    "dd/MM/yyyy",
                    CultureInfo.InvariantCulture, 
                    DateTimeStyles.None, 
                    out var currentDate))
            {
                return currentDate;
            }

            return null;
        }

        public override void OnStart()
        {
            base.OnStart();

            // Hides the keyboard, using the answer view as the anchor.
            HideKeyboard(AnswerView);
        }     
    }
}

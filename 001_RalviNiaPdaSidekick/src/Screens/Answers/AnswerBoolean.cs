/*
 * Presents a yes/no question as a radio group and turns the selection into "1" for Yes, "0" for
 * No, or an empty string when nothing is chosen. Every change of the checked button reports the
 * answer and its validity to AnswerActivity when one is attached. The answer is valid only once
 * one of the two buttons is chosen.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace RalviNia.Pda.Sidekick.Screens.Answers
{
    [Activity(Label = "Boolean Answer")]
    public class AnswerBoolean : AnswerFragmentBase
    {
        private RadioGroup AnswerGroup { get; set; }
        private RadioButton Yes { get; set; }
        private RadioButton No { get; set; }

        /// <summary>
        /// Enabled reads true only when both buttons are enabled.
        /// </summary>
        public override bool Enabled
        {
            get { return Yes.Enabled && No.Enabled;  }
            set
            {
                Yes.Enabled = value;
                No.Enabled = value;
            }
        }
        
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.screen_answerBoolean, container, false);

            AnswerGroup = view.FindViewById<RadioGroup>(Resource.Id.AnswerGroup);
            Yes = view.FindViewById<RadioButton>(Resource.Id.AnswerYes);
            No = view.FindViewById<RadioButton>(Resource.Id.AnswerNo);

            AnswerGroup.CheckedChange += RadioGroup_CheckedChange;

            return view;
        }

        private void RadioGroup_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            if (this.AnswerActivity != null)
            {
                this.AnswerActivity.AnswerChanged(Answer, this.IsValidAnswer);
            }
        }

        protected override string AnswerValue
        {
            get
            {
                // The answer comes from the group's checked id. Any id other than the two buttons,
                // including none checked, falls through to the empty string.
                switch (AnswerGroup.CheckedRadioButtonId)
                {
                    case Resource.Id.AnswerYes: return "1";                        
                    case Resource.Id.AnswerNo: return "0";
                }

                return string.Empty;
            }
            set
            {
                // A null or empty value keeps the current selection. Any value other than "1" or
                // "0" sets both buttons to unchecked.
                if (!string.IsNullOrEmpty(value))
                {
                    Yes.Checked = value == "1";
                    No.Checked = value == "0";
                }
            }
        }
        
        public override bool IsValidAnswer { get { return !string.IsNullOrEmpty(AnswerValue); } }

        /// <summary>
        /// Hides the keyboard, using the radio group as the anchor.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();

            HideKeyboard(AnswerGroup);
        }
    }
}

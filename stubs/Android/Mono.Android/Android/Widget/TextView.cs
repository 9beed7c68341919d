// Stand-in for Mono.Android's text and button widgets: TextView/EditText keep their text and
// raise TextChanged; buttons raise Click; check boxes and radio buttons keep their checked
// state and raise CheckedChange, a RadioGroup keeping one of its buttons checked.
using System;
using System.Linq;
using Android.Content;
using Android.Text;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        private string text = string.Empty;

        public TextView(Context context) : base(context) { }

        public virtual string Text
        {
            get => text;
            set
            {
                text = value ?? string.Empty;
                TextChanged?.Invoke(this, new TextChangedEventArgs());
            }
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        /// <summary>
        /// The buffer type is ignored; the real call uses it to pick the kind of text buffer.
        /// </summary>
        public void SetText(string text, BufferType type) => Text = text;

        /// <summary>
        /// Ignores the color, where the real TextView redraws its text in it.
        /// </summary>
        public void SetTextColor(Graphics.Color color) { }

        internal override void ApplyAttributes(Func<string, string> attribute)
        {
            if (attribute("text") != null) text = attribute("text");
        }

        public enum BufferType
        {
            Normal = 0
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class CheckedTextView : TextView
    {
        public CheckedTextView(Context context) : base(context) { }

        public bool Checked { get; set; }
    }

    public class CompoundButton : Button
    {
        private bool isChecked;

        public CompoundButton(Context context) : base(context) { }

        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs());
                if (value && Parent is RadioGroup group) group.ChildChecked(this);
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual void Toggle() => Checked = !Checked;

        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        /// <summary>
        /// Carries no data here, unlike the Mono.Android class, which gives IsChecked.
        /// </summary>
        public class CheckedChangeEventArgs : EventArgs
        {
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }

        public override void Toggle()
        {
            if (!Checked) Checked = true;
        }
    }

    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context) { }

        public int CheckedRadioButtonId { get; private set; } = -1;

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        internal void ChildChecked(CompoundButton button)
        {
            foreach (var other in ChildViews.OfType<RadioButton>().Where(b => b != button).ToArray()) other.Checked = false;
            if (CheckedRadioButtonId == button.Id) return;
            CheckedRadioButtonId = button.Id;
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs());
        }

        /// <summary>
        /// Empty here, while the Mono.Android class gives the new CheckedId.
        /// </summary>
        public class CheckedChangeEventArgs : EventArgs
        {
        }
    }
}

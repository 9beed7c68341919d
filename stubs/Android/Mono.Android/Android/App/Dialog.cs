// Stand-in for Mono.Android's dialogs: Dialog, AlertDialog and its Builder (title, message,
// items, single/multi choice items, custom view, buttons), ProgressDialog and the date and
// time pickers. A shown dialog is kept on the device so the console can show it and press
// its buttons; a button press calls its handler, then dismisses the dialog, as Android does.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Emulator;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    /// <summary>
    /// Dialogs keep their state in plain properties: Show and Dismiss add the dialog to the device
    /// and remove it, and AlertDialog builds its button views in OnCreate, whose clicks go through
    /// PressButton.
    /// </summary>
    public enum ProgressDialogStyle
    {
        Horizontal = 1
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private FrameLayout decor;
        private Window window;
        private bool created;

        public Dialog(Context context) { Context = context; }

        public Context Context { get; }

        public bool IsShowing { get; private set; }

        public Window Window => window ?? (window = new Window());

        internal string Title { get; private set; }

        internal bool Cancelable { get; private set; } = true;

        internal bool Added { get; private set; }

        internal FrameLayout Decor => decor ?? (decor = new FrameLayout(Context));

        // The DialogFragment that owns this dialog hears when it is dismissed.
        internal Action<Dialog> Dismissed { get; set; }

        public void SetTitle(string title) => Title = title;

        public void SetCancelable(bool flag) => Cancelable = flag;

        public void SetContentView(View view)
        {
            Decor.RemoveAllViews();
            Decor.AddView(view);
        }

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public View FindViewById(int id)
        {
            EnsureCreated();
            return Decor.FindViewById(id);
        }

        public void Show()
        {
            EnsureCreated();
            if (IsShowing) return;
            IsShowing = true;
            if (!Added) Device.AddDialog(this);
            Added = true;
            Device.RequestLayout();
        }

        internal void Hide()
        {
            IsShowing = false;
            Device.RequestLayout();
        }

        public void Dismiss()
        {
            if (!Added) return;
            Added = false;
            IsShowing = false;
            Device.RemoveDialog(this);
            Dismissed?.Invoke(this);
        }

        /// <summary>
        /// Cancel only dismisses in this stub; Android's cancel also notifies a cancel listener
        /// first.
        /// </summary>
        public void Cancel()
        {
            Dismiss();
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        internal void EnsureCreated()
        {
            if (created) return;
            created = true;
            OnCreate(null);
        }
    }

    public class AlertDialog : Dialog
    {
        internal readonly Dictionary<DialogButtonType, (string Text, EventHandler<DialogClickEventArgs> Handler)> Buttons =
            new Dictionary<DialogButtonType, (string, EventHandler<DialogClickEventArgs>)>();
        private readonly Dictionary<DialogButtonType, Button> buttonViews = new Dictionary<DialogButtonType, Button>();

        protected AlertDialog(Context context) : base(context) { }

        internal string Message { get; private set; }

        internal string[] Items { get; set; }

        internal ChoiceMode Choice { get; set; }

        internal int CheckedItem { get; set; } = -1;

        internal bool[] CheckedItems { get; set; }

        internal EventHandler<DialogClickEventArgs> ItemHandler { get; set; }

        internal EventHandler<DialogMultiChoiceClickEventArgs> MultiChoiceHandler { get; set; }

        internal View CustomView { get; set; }

        internal IEnumerable<Button> ButtonViews => buttonViews.Values;

        public void SetMessage(string message) => Message = message;

        internal Button GetButton(int whichButton)
        {
            EnsureCreated();
            return buttonViews.TryGetValue((DialogButtonType)whichButton, out var button) ? button : null;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            var panel = new LinearLayout(Context);
            if (CustomView != null) panel.AddView(CustomView);
            foreach (var button in Buttons)
            {
                var view = new Button(Context) { Text = button.Value.Text };
                var which = button.Key;
                view.Click += (s, e) => PressButton(which);
                buttonViews[which] = view;
                panel.AddView(view);
            }
            SetContentView(panel);
        }

        // A press of one of the dialog's buttons (as the user would make it).
        internal void PressButton(DialogButtonType which)
        {
            if (!Buttons.TryGetValue(which, out var button)) throw new InvalidOperationException("The dialog has no " + which.ToString().ToLowerInvariant() + " button.");
            if (!GetButton((int)which).Enabled) throw new InvalidOperationException("The " + which.ToString().ToLowerInvariant() + " button is disabled.");
            button.Handler?.Invoke(this, new DialogClickEventArgs((int)which));
            Dismiss();
        }

        // A tap on one of the dialog's list items.
        internal void PressItem(int index)
        {
            if (Items == null || index < 0 || index >= Items.Length) throw new InvalidOperationException("The dialog has no item " + index + ".");
            if (Choice == ChoiceMode.Multiple)
            {
                CheckedItems[index] = !CheckedItems[index];
                MultiChoiceHandler?.Invoke(this, new DialogMultiChoiceClickEventArgs(index, CheckedItems[index]));
                return;
            }
            CheckedItem = index;
            ItemHandler?.Invoke(this, new DialogClickEventArgs(index));
        }

        internal enum ChoiceMode
        {
            Single,
            Multiple
        }

        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog dialog;
            private bool cancelable = true;

            public Builder(Context context) { dialog = new AlertDialog(context); }

            public Builder SetTitle(string title) { dialog.SetTitle(title); return this; }

            public Builder SetMessage(string message) { dialog.SetMessage(message); return this; }

            public Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }

            public Builder SetView(View view) { dialog.CustomView = view; return this; }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Positive, text, handler);

            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Positive, Device.Resources.GetString(textId), handler);

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Negative, text, handler);

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Neutral, text, handler);

            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler) => SetItems(items, ChoiceMode.Single, checkedItem, handler);

            public Builder SetMultiChoiceItems(string[] items, bool[] checkedItems, EventHandler<DialogMultiChoiceClickEventArgs> handler)
            {
                SetItems(items, ChoiceMode.Multiple, -1, null);
                dialog.CheckedItems = checkedItems ?? new bool[items.Length];
                dialog.MultiChoiceHandler = handler;
                return this;
            }

            /// <summary>
            /// Create returns the same dialog every time, so later Builder calls still change it;
            /// Android's Builder makes a new dialog on each Create.
            /// </summary>
            public AlertDialog Create()
            {
                dialog.SetCancelable(cancelable);
                return dialog;
            }

            private Builder SetButton(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Buttons[which] = (text, handler);
                return this;
            }

            private Builder SetItems(string[] items, ChoiceMode mode, int checkedItem, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Items = items;
                dialog.Choice = mode;
                dialog.CheckedItem = checkedItem;
                dialog.ItemHandler = handler;
                return this;
            }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }

        public int Max { get; set; } = 100;

        public int Progress { get; set; }

        public bool Indeterminate { get; set; }

        /// <summary>
        /// Both setters ignore their argument in this stub; Android changes how the progress is
        /// drawn.
        /// </summary>
        public void SetProgressStyle(ProgressDialogStyle style) { }

        public void SetProgressNumberFormat(string format) { }

        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate)
        {
            var dialog = new ProgressDialog(context) { Indeterminate = indeterminate };
            dialog.SetTitle(title);
            dialog.SetMessage(message);
            dialog.SetCancelable(false);
            dialog.Show();
            return dialog;
        }
    }

    public class DatePickerDialog : AlertDialog
    {
        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            var picker = new DatePicker(context);
            picker.UpdateDate(year, monthOfYear, dayOfMonth);
            CustomView = picker;
            // The button labels are fixed English text here; Android takes them from its localized
            // resources.
            Buttons[DialogButtonType.Positive] = ("OK", (s, e) => listener?.OnDateSet(picker, picker.Year, picker.Month, picker.DayOfMonth));
            Buttons[DialogButtonType.Negative] = ("Cancel", null);
        }

        public interface IOnDateSetListener
        {
            void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth);
        }
    }

    public class TimePickerDialog : AlertDialog
    {
        /// <summary>
        /// is24HourView is ignored in this stub, while Android uses it to pick the clock format.
        /// </summary>
        public TimePickerDialog(Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            var picker = new TimePicker(context) { Hour = hourOfDay, Minute = minute };
            CustomView = picker;
            Buttons[DialogButtonType.Positive] = ("OK", (s, e) => listener?.OnTimeSet(picker, picker.Hour, picker.Minute));
            Buttons[DialogButtonType.Negative] = ("Cancel", null);
        }

        public interface IOnTimeSetListener
        {
            void OnTimeSet(TimePicker view, int hourOfDay, int minute);
        }
    }
}

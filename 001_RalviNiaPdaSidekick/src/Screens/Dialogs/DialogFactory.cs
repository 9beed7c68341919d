/*
 * Builds alert dialogs with either one neutral button or a negative and a positive button. The
 * title, message and button labels are kept in the fragment's arguments bundle, so they come back
 * when the fragment is recreated. The public factory overloads wrap their labels in an array and
 * pass it to the private one, and OnCreateDialog reads the bundle back. Every button is wired to
 * Handler, which reports the pressed button to the target fragment through IDialogAction and then
 * dismisses the dialog.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;

namespace RalviNia.Pda.Sidekick.Screens.Dialogs
{
    public class DialogFactory : Android.Support.V4.App.DialogFragment
    {
        public static DialogFactory CreateInstance(string title, string messsage, string neutralButton)
        {
            return CreateInstance(title, messsage, new[] { neutralButton });
        }

        public static DialogFactory CreateInstance(string title, string messsage, string negativeButton, string positiveButton)
        {
            return CreateInstance(title, messsage, new[] { negativeButton, positiveButton });
        }

        private static DialogFactory CreateInstance(string title, string messsage, string[] buttons)
        {
            var frag = new DialogFactory();
            var bundle = new Bundle();

            bundle.PutString("Title", title);
            bundle.PutString("Message", messsage);
            bundle.PutStringArray("Buttons", buttons);

            frag.Arguments = bundle;

            return frag;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            //get title and message back out
            string title = Arguments.GetString("Title");
            string message = Arguments.GetString("Message");
            var buttons = Arguments.GetStringArray("Buttons");
            AlertDialog.Builder builder = new AlertDialog.Builder(Activity)
                .SetTitle(title)
                .SetMessage(message);

            // The public overloads only build arrays of one or two labels, so any count other than
            // one takes the two-button branch.
            if (buttons.Count() == 1)
                builder = builder.SetNeutralButton(buttons[0], Handler);
            else
                builder = builder.SetNegativeButton(buttons[0], Handler)
                    .SetPositiveButton(buttons[1], Handler);

            return builder.Create();
        }

        void Handler(object sender, DialogClickEventArgs dialogClickEventArgs)
        {
            // If there is no target fragment implementing IDialogAction, the press is not
            // reported, but the dialog is still dismissed below.
            var dialogAction = TargetFragment as IDialogAction;
            if (dialogAction != null)
                dialogAction.Action(this, WhichToDialogSource(dialogClickEventArgs.Which), string.Empty);

            //ok to dismiss the dialog now...
            var dialog = (Dialog)sender;
            dialog.Dismiss();
        }

        private static DialogSource WhichToDialogSource(int which)
        {
            // Which holds the pressed button's DialogButtonType value. Anything other than
            // Negative or Positive, including the neutral button, maps to Neutral.
            switch (which)
            {
                case (int)DialogButtonType.Negative: return DialogSource.Negative;
                case (int)DialogButtonType.Positive: return DialogSource.Positive;
                default: return DialogSource.Neutral;
            }
        }
    }
}

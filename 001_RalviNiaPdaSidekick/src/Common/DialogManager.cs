using System;
using Android.App;
using Android.Content;
using Android.Views;

namespace RalviNia.Pda.Sidekick.Common
{
    /// <summary>
    /// Static helpers that build and show a simple AlertDialog at once; the context must be one
    /// that can host a dialog.
    /// </summary>
    public static class DialogManager
    {
        /// <summary>
        /// Shows a message with a single button that closes it.
        /// </summary>
        public static void DisplayNeutralAlert(Context context, string title, string message)
        {
            // The empty handler still gives the dialog a button, and clicking it dismisses the
            // dialog.
            new AlertDialog.Builder(context)
                .SetTitle(title)
                .SetMessage(message)
                .SetNeutralButton(context.Resources.GetString(Resource.String.ok), (sender, args) => { })
                .Create()
                .Show();
        }

        /// <summary>
        /// Asks a yes/no question; only Yes runs <paramref name="onYes"/>.
        /// </summary>
        public static void DisplayYesNoAlert(Context context, string title, string message, EventHandler<DialogClickEventArgs> onYes)
        {
            // No negative handler and no extra view, so No only closes the dialog.
            DisplayTwoButtonAlert(context, title, message, onYes, null, null, context.Resources.GetString(Resource.String.yes), context.Resources.GetString(Resource.String.no));
        }

        /// <summary>
        /// Shows a message (and an optional view) with two buttons; each handler receives the dialog as sender.
        /// </summary>
        public static void DisplayTwoButtonAlert(Context context, string title, string message, EventHandler<DialogClickEventArgs> positive, EventHandler<DialogClickEventArgs> negative, View view, string positiveText, string negativeText)
        {
            new AlertDialog.Builder(context)
                .SetTitle(title)
                .SetMessage(message)
                .SetView(view)
                .SetPositiveButton(positiveText, positive)
                .SetNegativeButton(negativeText, negative ?? ((sender, args) => { }))
                .Create()
                .Show();
        }
    }
}

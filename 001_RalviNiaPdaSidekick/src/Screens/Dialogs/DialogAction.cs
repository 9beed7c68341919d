/*
 * Names each kind of dialog event and defines the callback through which a support-library
 * DialogFragment reports its source and string result.
 */
using Android.Support.V4.App;

namespace RalviNia.Pda.Sidekick.Screens.Dialogs
{
    public enum DialogSource
    {
        SortJobs,
        FilterJobsCriteria,
        FilterJobsSelection,
        SearchStock,
        Neutral,
        Negative,
        Positive,
        MakePhoneCall,
        Navigate,
        ViewJob
    }

    interface IDialogAction
    {
        void Action(DialogFragment sender, DialogSource source, string result);
    }
}

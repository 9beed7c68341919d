/*
 * Shows a single-choice list of the JobSortCondition names, with the item at the index stored by
 * CreateInstance preselected. Picking an item sends its position, as a string, to the target
 * fragment through IDialogAction with DialogSource.SortJobs and then closes the dialog.
 * OnCreateDialog reads Arguments, so the dialog must be built with CreateInstance.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using RalviNia.Pda.Sidekick.Common;
using static RalviNia.Pda.Sidekick.Core.BL.JobBL;

namespace RalviNia.Pda.Sidekick.Screens.Dialogs
{
    public class JobSortDialog : Android.Support.V4.App.DialogFragment
    {
        public static JobSortDialog CreateInstance(int sortCriteriaSelected)
        {
            var fragment = new JobSortDialog();
            var args = new Bundle();
            args.PutInt("SortCriteriaSelected", sortCriteriaSelected);
            fragment.Arguments = args;
            return fragment;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {            
            return new AlertDialog.Builder(Activity)
                    .SetTitle(Resources.GetString(Resource.String.lblSortJobsDialogTitle))
                    .SetSingleChoiceItems(Conversion.EnumToString<JobSortCondition>().ToArray(), Arguments.GetInt("SortCriteriaSelected"), OnSortMenuItemSelected)
                    .SetNegativeButton(Resources.GetString(Resource.String.lblDialogNegativeButton), delegate { Dismiss(); })
                    .Create();
        }

        private void OnSortMenuItemSelected(object sender, DialogClickEventArgs dialogClickEventArgs)
        {
            // If no target fragment is set, or it does not implement IDialogAction, the choice is
            // dropped but the dialog still closes.
            var callingActivity = TargetFragment as IDialogAction;
            if (callingActivity != null)
            {
                // Which is the zero-based list position, so choosing the third item sends "2".
                callingActivity.Action(this, DialogSource.SortJobs, dialogClickEventArgs.Which.ToString());
            }

            Dismiss();
        }
    }
}

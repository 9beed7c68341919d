/*
 * Shows a single-choice list of the job filter conditions, built from the JobBL.JobFilterCondition
 * enum, with the item at the index passed to CreateInstance preselected. Picking an item at once
 * reports its index as a string to the target fragment through IDialogAction and closes the
 * dialog. Cancel closes it without reporting anything.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Core.BL;

namespace RalviNia.Pda.Sidekick.Screens.Dialogs
{
    public class JobFilterDialog : Android.Support.V4.App.DialogFragment
    {
        public static JobFilterDialog CreateInstance(int filterCriteriaSelected)
        {
            var frag = new JobFilterDialog();
            var bundle = new Bundle();

            bundle.PutInt("FilterCriteriaSelected", filterCriteriaSelected);
            frag.Arguments = bundle;

            return frag;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new AlertDialog.Builder(Activity)
                .SetTitle(Resources.GetString(Resource.String.FilterLabels))
                .SetSingleChoiceItems(Conversion.EnumToString<JobBL.JobFilterCondition>(true).ToArray(),
                    Arguments.GetInt("FilterCriteriaSelected"), OnFilterMenuItemSelected)
                .SetNegativeButton(Resources.GetString(Resource.String.Cancel),
                    (sender, args) => { ((Dialog)sender).Cancel(); })
                .Create();
        }

        void OnFilterMenuItemSelected(object sender, DialogClickEventArgs dialogClickEventArgs)
        {
            var dialogAction = TargetFragment as IDialogAction;
            // The reported value is the row's position in the list, e.g. "2" for the third
            // condition.
            if (dialogAction != null)
                dialogAction.Action(this, DialogSource.FilterJobsCriteria, dialogClickEventArgs.Which.ToString());

            var dialog = (Dialog)sender;
            dialog.Dismiss();
        }
    }
}

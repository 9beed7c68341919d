/*
 * Asks for the values of one job filter condition, chosen by the FilterCriteriaSelected argument.
 * JobBL.GetSuggestedInputType decides whether the dialog shows a free-text box or a multi-choice
 * list loaded from JobBL for the user. The multi-choice path keeps the checked row indexes in
 * FilterCheckedSelection and the row labels in FilterSelectionItems; it starts from the indexes
 * passed to CreateInstance, and FilterSelected updates it on each tap. Either button reports
 * DialogSource.FilterJobsSelection to the target fragment with "1" for Filter or "0" for Back, and
 * passes the dialog itself, whose public properties expose the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Widget;
using RalviNia.Pda.Sidekick.Core.BL;

namespace RalviNia.Pda.Sidekick.Screens.Dialogs
{
    public class JobFilterSelectionDialog : Android.Support.V4.App.DialogFragment
    {
        List<int> _filterCheckedSelection = null;
        /// <summary>
        /// These codes are sent as strings in the Action argument, so the receiver can tell the two
        /// buttons apart.
        /// </summary>
        private const int FilterPressed = 1, BackPressed = 0;
        List<string> _filterSelectionItems;

        public List<int> FilterCheckedSelection
        {
            get
            {
                // For free-text input the single entered value always counts as checked, so index
                // 0 is returned whatever the stored list holds.
                if(JobBL.GetSuggestedInputType((JobBL.JobFilterCondition)FilterCriteriaSelected) == JobBL.SuggestedInputType.SimpleInput)
                {
                    return new List<int>() { 0 };
                }

                return _filterCheckedSelection;
            }
            private set
            {
                _filterCheckedSelection = value;
            }
        }

        public List<string> FilterSelectionItems
        {
            get
            {
                // Reads the current text of the EditText, which exists only after
                // CreateInputDialog has run; the result is a one-item list such as ["AB1"].
                if(JobBL.GetSuggestedInputType((JobBL.JobFilterCondition)FilterCriteriaSelected) == JobBL.SuggestedInputType.SimpleInput)
                {
                    return new List<string>()
                    {
                        InputControl.Text
                    };
                }

                return _filterSelectionItems;
            }
            private set
            {
                _filterSelectionItems = value;
            }
        }

        private int UserId
        {
            get
            {
                // These values are read from the arguments bundle on every access, so they survive
                // recreation of the fragment.
                return Arguments.GetInt("UserId");
            }
        }

        private int FilterCriteriaSelected
        {
            get
            {
                return Arguments.GetInt("FilterCriteriaSelected");
            }
        }

        private int[] FilterSelection
        {
            get
            {
                return Arguments.GetIntArray("FilterSelection");
            }
        }

        private EditText InputControl
        {
            get;
            set;
        }


        public static JobFilterSelectionDialog CreateInstance(int filterCriteria, int userId, IEnumerable<int> previouslySelectedValues)
        {
            var frag = new JobFilterSelectionDialog();
            var bundle = new Bundle();

            bundle.PutInt("FilterCriteriaSelected", filterCriteria);
            // A null previous selection is stored as an empty array, so the later
            // GetIntArray("FilterSelection").ToList() calls get an empty list instead of throwing.
            bundle.PutIntArray("FilterSelection", previouslySelectedValues == null ? new int[] { } : previouslySelectedValues.ToArray());
            bundle.PutInt("UserId", userId);
            frag.Arguments = bundle;

            return frag;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Any input type other than SimpleInput or MultiChoice throws ApplicationException.
            switch (JobBL.GetSuggestedInputType((JobBL.JobFilterCondition)FilterCriteriaSelected))
            {
                case JobBL.SuggestedInputType.SimpleInput:
                    {
                        return CreateInputDialog();
                    }
                case JobBL.SuggestedInputType.MultiChoice:
                    {
                        return CreateMultiChoiceDialog(UserId);
                    }
                default:
                    {
                        throw new ApplicationException("Unknown suggested input type.");
                    }
            }
        }

        private Dialog CreateMultiChoiceDialog(int userId)
        {
            FilterCheckedSelection = Arguments.GetIntArray("FilterSelection").ToList();
            FilterSelectionItems = new List<string>();
            // A condition not listed here keeps the empty list from the line above, which gives a
            // dialog with no rows.
            switch (Arguments.GetInt("FilterCriteriaSelected"))
            {
                case (int)JobBL.JobFilterCondition.Client:
                    FilterSelectionItems = JobBL.DisplayClientFilters(userId);
                    break;
                case (int)JobBL.JobFilterCondition.JobStatus:
                    FilterSelectionItems = JobBL.DisplayJobStatusFilters(userId);
                    break;
                case (int)JobBL.JobFilterCondition.JobType:
                    FilterSelectionItems = JobBL.DisplayJobTypeFilters(userId);
                    break;
                case (int)JobBL.JobFilterCondition.PostCode:
                    FilterSelectionItems = JobBL.DisplayPostAreaFilters(userId);
                    break;
                case (int)JobBL.JobFilterCondition.Required:
                    FilterSelectionItems = JobBL.DisplayRequiredDateFilters(userId);
                    break;
                case (int)JobBL.JobFilterCondition.Scheduled:
                    FilterSelectionItems = JobBL.DisplayScheduledDateFilters(userId);
                    break;
            }


            // Each row is checked when its index is in the stored selection. For example, four
            // items with stored indexes {0, 2} give true, false, true, false.
            return new AlertDialog.Builder(Activity)
                    .SetTitle(Resources.GetString(Resource.String.FilterLabels))
                    .SetMultiChoiceItems(FilterSelectionItems.ToArray(), FilterSelectionItems
                        .Select((fi, index) => FilterCheckedSelection != null && FilterCheckedSelection.Contains(index))
                        .ToArray(),
                        FilterSelected)
                    .SetPositiveButton(Resources.GetString(Resource.String.FilterButtonLabel), PerformFilter)
                    .SetNegativeButton(Resources.GetString(Resource.String.BackButtonLabel), Back)
                    .Create();
        }

        private Dialog CreateInputDialog()
        {
            FilterCheckedSelection = Arguments.GetIntArray("FilterSelection").ToList();
            FilterSelectionItems = new List<string>();

            // The EditText is kept across calls, so a dialog recreated by the same fragment
            // instance reuses it along with the text typed so far.
            if(InputControl == null)
            {
                InputControl = new EditText(Activity);
            }

            return new AlertDialog.Builder(Activity)
                    .SetTitle(Resources.GetString(Resource.String.FilterLabels))
                    .SetMessage(Resources.GetString(Resource.String.FilterSimpleMessage))
                    .SetView(InputControl)
                    .SetPositiveButton(Resources.GetString(Resource.String.FilterButtonLabel), PerformFilter)
                    .SetNegativeButton(Resources.GetString(Resource.String.BackButtonLabel), Back)
                    .Create();
        }

        void FilterSelected(object sender, DialogMultiChoiceClickEventArgs dialogMultiChoiceClickEventArgs)
        {
            if (FilterCheckedSelection == null)
                FilterCheckedSelection = new List<int>();

            // The Contains checks keep the list free of duplicates: unchecking removes the row
            // index if it is present, and checking adds it only once.
            if (!dialogMultiChoiceClickEventArgs.IsChecked && FilterCheckedSelection.Contains(dialogMultiChoiceClickEventArgs.Which))
                FilterCheckedSelection.Remove(dialogMultiChoiceClickEventArgs.Which);

            if (dialogMultiChoiceClickEventArgs.IsChecked && !FilterCheckedSelection.Contains(dialogMultiChoiceClickEventArgs.Which))
                FilterCheckedSelection.Add(dialogMultiChoiceClickEventArgs.Which);
        }

        void PerformFilter(object sender, DialogClickEventArgs dialogClickEventArgs)
        {
            // If there is no target fragment implementing IDialogAction, nothing is reported, but
            // the dialog is still dismissed.
            var dialogAction = TargetFragment as IDialogAction;
            if (dialogAction != null)
                dialogAction.Action(this, DialogSource.FilterJobsSelection, FilterPressed.ToString());

            var dialog = (Dialog)sender;
            dialog.Dismiss();
        }

        void Back(object sender, DialogClickEventArgs dialogClickEventArgs)
        {
            // Back sends the same source as Filter; the only difference is the "0" code.
            var dialogAction = TargetFragment as IDialogAction;
            if (dialogAction != null)
                dialogAction.Action(this, DialogSource.FilterJobsSelection, BackPressed.ToString());

            var dialog = (Dialog)sender;
            dialog.Dismiss();
        }
    }
}

/*
 * Dialog for editing stock search text, prefilled with the value given to CreateInstance. Search
 * passes the current text to the hosting Activity, not a target fragment, through IDialogAction
 * with DialogSource.SearchStock. Cancel closes it without reporting anything.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

namespace RalviNia.Pda.Sidekick.Screens.Dialogs
{
    public class StockSelectionSearchDialog : Android.Support.V4.App.DialogFragment
    {
        private View CurrentView { get; set; }
        private Button CancelButton { get; set; }
        private Button SearchButton { get; set; }
        private TextView SearchCriteria { get; set; }

        public static StockSelectionSearchDialog CreateInstance(string searchValue)
        {
            var fragment = new StockSelectionSearchDialog();
            var args = new Bundle();
            args.PutString("SearchValue", searchValue);
            fragment.Arguments = args;
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            CurrentView = inflater.Inflate(Resource.Layout.screen_stockSupplierDetails, container, false);
            CancelButton = CurrentView.FindViewById<Button>(Resource.Id.StockSearchCancel);
            SearchButton = CurrentView.FindViewById<Button>(Resource.Id.StockSearchSubmit);
            SearchCriteria = CurrentView.FindViewById<TextView>(Resource.Id.SearchCriteria);

            // Uses Dialog, so the fragment has to be shown as a dialog for the title call to work.
            Dialog.SetTitle(Resources.GetString(Resource.String.lblStockSearchDialogTitle));

            CancelButton.Click += delegate { Dismiss(); };
            SearchButton.Click += SearchButton_Click;

            // Prefills the field with the value passed to CreateInstance so the user can edit it.
            SearchCriteria.Text = Arguments.GetString("SearchValue");

            return CurrentView;
        }

        private void SearchButton_Click(object sender, EventArgs e)
        {
            // The text is sent even when empty. If the activity does not implement IDialogAction,
            // nothing is reported, but the dialog still closes.
            if (Activity is IDialogAction callingActivity)
            {
                callingActivity.Action(this, DialogSource.SearchStock, SearchCriteria.Text);
            }

            Dismiss();
        }
    }
}

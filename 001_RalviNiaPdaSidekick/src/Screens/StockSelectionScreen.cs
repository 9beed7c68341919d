/*
 * Lets the user pick a stock item for the client and user given by the "ClientId" and "UserId"
 * extras. A filter spinner built from the StockBL.StockFilter names, together with a search text
 * from the search dialog, chooses the StockBL query. Any change to either rebuilds the list.
 * Clicking a row finishes the screen with Result.Ok and the row id as the "StockId" extra.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using RalviNia.Pda.Sidekick.Adapters;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Screens.Dialogs;

namespace RalviNia.Pda.Sidekick.Screens
{
    /// <summary>
    /// Lists the stock of the client that the engineer can add to a task, by filter and search text; the chosen stock id is returned.
    /// </summary>
    [Activity(Label = "Add Stock")]
    public class StockSelectionScreen : FragmentActivity, IDialogAction
    {
        #region Screen Variables

        private int ClientId { get; set; }
        private int UserId { get; set; }
        /// <summary>
        /// Starts empty and is replaced only by the search dialog's result through Action; every
        /// query passes it on.
        /// </summary>
        private string SearchText { get; set; }
        private Spinner FilterSpinner { get; set; }
        private ListView StockList { get; set; }

        #endregion

        #region Event Handlers

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.StockSelection);

            ClientId = Intent.GetIntExtra("ClientId", 0);
            UserId = Intent.GetIntExtra("UserId", 0);
            SearchText = string.Empty;

            // Spinner positions follow Enum.GetNames order, and RefreshStock casts the position
            // back to StockBL.StockFilter. The filters must therefore run 0, 1, 2… in declaration
            // order for each position to pick its own filter.
            var adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, Enum.GetNames(typeof(StockBL.StockFilter)));
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);

            FilterSpinner = FindViewById<Spinner>(Resource.Id.spnStockFilter);
            FilterSpinner.Adapter = adapter;
            // The starting filter position comes from the "FilterCriteriaSelected" extra, or 0
            // when the extra is absent.
            FilterSpinner.SetSelection(Intent.GetIntExtra("FilterCriteriaSelected", 0));
            FilterSpinner.ItemSelected += (sender, args) => RefreshStock();

            StockList = FindViewById<ListView>(Resource.Id.lstStock);
            StockList.ItemClick += StockList_ItemClick;

            // The dialog opens with the current search text, and its result comes back through
            // Action.
            FindViewById<Button>(Resource.Id.btnStockSearch).Click += (sender, args) =>
                StockSelectionSearchDialog.CreateInstance(SearchText).Show(SupportFragmentManager, "stockSearchDialog");

            RefreshStock();

            // Add back button to actionbar
            ActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public void Action(Android.Support.V4.App.DialogFragment sender, DialogSource source, string result)
        {
            // Results from any other dialog source are ignored.
            if (source == DialogSource.SearchStock)
            {
                SearchText = result;
                RefreshStock();
            }
        }

        private void StockList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var returnIntent = new Intent();
            // The row id, cast to int, is what the caller receives as the stock id.
            returnIntent.PutExtra("StockId", (int)e.Id);
            SetResult(Result.Ok, returnIntent);
            Finish();
        }

        #endregion

        #region Private Methods

        private void RefreshStock()
        {
            // Each change of filter or search text replaces the whole adapter with a new query
            // result.
            StockList.Adapter = new StockSelectionAdapter(this, FindStock((StockBL.StockFilter)FilterSpinner.SelectedItemPosition));
        }

        private List<StockListDTO> FindStock(StockBL.StockFilter filter)
        {
            switch (filter)
            {
                case StockBL.StockFilter.Kit:
                    return StockBL.FindKitStockInfoByUser(ClientId, UserId, SearchText);
                case StockBL.StockFilter.NonKit:
                    return StockBL.FindNonKitStockInfoByUser(ClientId, UserId, SearchText);
                case StockBL.StockFilter.Required:
                    return StockBL.FindRequiredStockInfoByUser(ClientId, UserId, SearchText);
                case StockBL.StockFilter.Available:
                    return StockBL.FindAvailableStockInfoByUser(ClientId, UserId, SearchText);
                default:
                    // Any filter not named above runs FindByStockInfoByUser.
                    return StockBL.FindByStockInfoByUser(ClientId, UserId, SearchText);
            }
        }

        #endregion
    }
}

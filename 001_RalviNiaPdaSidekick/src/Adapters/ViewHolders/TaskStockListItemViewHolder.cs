/*
 * Caches the code, description and quantity text views and the service-level strip of one stock
 * row. TaskStockListAdapter keeps the holder in the row's Tag and refills these fields on every
 * GetView call. The views are found once by resource id, and the empty constructor leaves every
 * field null.
 */
namespace RalviNia.Pda.Sidekick.Adapters.ViewHolders
{
    using Android.Views;
    using Android.Widget;

    public class TaskStockListItemViewHolder : Java.Lang.Object
    {
        public TextView StockCode;

        public TextView StockDescription;

        public TextView ActionedQuantity;

        public TextView RequestedQuantity;

	    public LinearLayout SlaLayout;
        public TaskStockListItemViewHolder()
        {
            
        }

        public TaskStockListItemViewHolder(View parent)
        {
            StockCode = parent.FindViewById<TextView>(Resource.Id.stockCode);
            StockDescription = parent.FindViewById<TextView>(Resource.Id.stockDescription);
            ActionedQuantity = parent.FindViewById<TextView>(Resource.Id.actioned_quantity);
            RequestedQuantity = parent.FindViewById<TextView>(Resource.Id.requested_quantity);
	        SlaLayout = parent.FindViewById<LinearLayout>(Resource.Id.slaLayout);
        }

    }
}

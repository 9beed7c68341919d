/*
 * Caches the views of a stock selection row, each found once by resource id, so
 * StockSelectionAdapter can keep the holder in the row's Tag and reuse it when the row is
 * recycled.
 */
namespace RalviNia.Pda.Sidekick.Adapters.ViewHolders
{
    using Android.Views;
    using Android.Widget;

    using RalviNia.Pda.Sidekick.Common;

    using Java.Lang;

    /// <summary>
    /// The Java.Lang.Object base lets it be stored in View.Tag.
    /// </summary>
    public class StockSelectionViewHolder : Object
    {
        #region Constructors and Destructors

        /// <summary>
        /// All fields stay null with this constructor.
        /// </summary>
        public StockSelectionViewHolder()
        {
        }

        /// <summary>
        /// A lookup yields null for any id missing from the inflated row layout.
        /// </summary>
        public StockSelectionViewHolder(View parent)
        {
            StockCodeAndClient = parent.FindViewById<TextView>(Resource.Id.txtStockCodeAndClient);
            StockDescription = parent.FindViewById<TextView>(Resource.Id.txtStockDescription);
            VanStockQuantity = parent.FindViewById<TextView>(Resource.Id.txtVanStockQuantity);
            RequiredQuantity = parent.FindViewById<TextView>(Resource.Id.txtQuantityRequired);
            SlaLayout = parent.FindViewById<LinearLayout>(Resource.Id.relative_sla);
        }

        #endregion

        #region Public Fields

        public TextView StockCodeAndClient;

        public TextView StockDescription;

        public TextView VanStockQuantity;

        public TextView RequiredQuantity;

        public LinearLayout SlaLayout;

        #endregion
    }
}

/*
 * Lists stock records in StockSelectionItem rows and reuses recycled rows through a view holder
 * stored in each row's Tag. Each row shows the stock code with its client in brackets, the
 * description, and the usable van quantity and the required quantity with short prefixes.
 */
namespace RalviNia.Pda.Sidekick.Adapters
{
    using System.Collections.Generic;

    using Android.App;
    using Android.Views;
    using Android.Widget;

    using RalviNia.Pda.Sidekick.Adapters.ViewHolders;
    using RalviNia.Pda.Sidekick.Common.TransferObjects;

    public class StockSelectionAdapter : BaseAdapter<StockListDTO>
    {
        #region Properties

        protected Activity Context { get; set; }

        protected IList<StockListDTO> StockItems { get; set; }

        #endregion

        #region Constructors and Destructors

        public StockSelectionAdapter(Activity context, IList<StockListDTO> stockItems)
        {
            Context = context;
            StockItems = stockItems;
        }

        #endregion

        #region Public Methods and Operators

        public override int Count
        {
            get
            {
                return StockItems.Count;
            }
        }

        public override StockListDTO this[int position]
        {
            get
            {
                return StockItems[position];
            }
        }

        public override long GetItemId(int position)
        {
            // Row ids come from StockId, not from the position.
            return StockItems[position].StockId;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = StockItems[position];

            var view = convertView;
            StockSelectionViewHolder viewHolder;
            if (view == null)
            {
                // The holder is created only for a newly inflated row; a recycled row reuses the
                // holder already in its Tag.
                view = Context.LayoutInflater.Inflate(Resource.Layout.StockSelectionItem, parent, false);
                viewHolder = new StockSelectionViewHolder(view);
                view.Tag = viewHolder;
            }
            else
            {
                viewHolder = (StockSelectionViewHolder)view.Tag;
            }

            // A code of ABC for client XYZ is shown as "ABC (XYZ)".
            viewHolder.StockCodeAndClient.Text = string.Format("{0} ({1})", item.StockCode, item.Client);
            viewHolder.StockDescription.Text = item.StockDescription;
            // Usable 4 and Required 2 show as "Van: 4" and "Req: 2".
            viewHolder.VanStockQuantity.Text = string.Format("Van: {0}", item.Usable);
            viewHolder.RequiredQuantity.Text = string.Format("Req: {0}", item.Required);

            return view;
        }

        #endregion
    }
}

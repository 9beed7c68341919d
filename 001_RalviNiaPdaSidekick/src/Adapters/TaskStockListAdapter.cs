/*
 * Fills a list view with stock lines for a task, recycling rows through a
 * TaskStockListItemViewHolder kept in each view's Tag. Each row shows stock code, description,
 * actioned and requested quantities without sign, and a service-level colour strip derived through
 * TaskBL and ColourManager. TotalActionedQuantity sums the installed quantities across the whole
 * list.
 */
namespace RalviNia.Pda.Sidekick.Adapters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Android.App;
    using Android.Graphics;
    using Android.Views;
    using Android.Widget;

    using RalviNia.Pda.Sidekick.Adapters.ViewHolders;
    using RalviNia.Pda.Sidekick.Common;
    using RalviNia.Pda.Sidekick.Common.TransferObjects;
    using RalviNia.Pda.Sidekick.Core.BL;

    public class TaskStockListAdapter : BaseAdapter<TaskStockInformationDTO>
    {
        #region Constructors and Destructors

        public TaskStockListAdapter(Activity context, IList<TaskStockInformationDTO> taskStock)
        {
            Context = context;
            TaskStock = taskStock;
        }
        #endregion

        #region Public Properties

        private Activity Context { get; set; }

        private IList<TaskStockInformationDTO> TaskStock { get; set; }

        public int TotalActionedQuantity
        {
            get
            {
                // Null quantities count as 0 and signs are kept. For example, 3, null and -1 sum
                // to 2, even though the rows display 3, - and 1.
                return TaskStock.Sum(ts => ts.QuantityInstalled ?? 0);
            }
        }
        #endregion

        #region Public Indexers

        public override TaskStockInformationDTO this[int position] => TaskStock[position];
        #endregion

        #region Public Methods and Operators

        public override long GetItemId(int position)
        {
            // The stock id is used as the row id.
            return TaskStock[position].StockId;
        }

        public override int Count => TaskStock.Count;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = TaskStock[position];

            var view = convertView;

            TaskStockListItemViewHolder holder;
            if (view == null)
            {
                // With no recycled row, a new row is inflated and its holder is cached in Tag.
                // Otherwise the cached holder is reused and every field is rewritten below.
                view = Context.LayoutInflater.Inflate(Resource.Layout.TaskStockListItem, parent, false);
                holder = new TaskStockListItemViewHolder(view);
                view.Tag = holder;
            }
            else
            {
                holder = (TaskStockListItemViewHolder)view.Tag;
            }

            // A null installed quantity shows as "-". Otherwise the sign is dropped, so -4 shows
            // as "Act: 4".
            var installedQuantity = item.QuantityInstalled == null ? "-" : Math.Abs((int)item.QuantityInstalled).ToString();
            holder.StockCode.SetText(item.StockCode, TextView.BufferType.Normal);
            holder.StockDescription.SetText(item.StockDescription, TextView.BufferType.Normal);
            holder.ActionedQuantity.SetText($"Act: {installedQuantity}", TextView.BufferType.Normal);
            // The requested quantity is also shown without sign, so -2 reads "Req: 2".
            holder.RequestedQuantity.SetText($"Req: {Math.Abs(item.QuantityRequested)}", TextView.BufferType.Normal);
            holder.SlaLayout.SetBackgroundResource(ColourManager.ServiceLevelResource(TaskBL.CurrentServiceLevel(item)));
            return view;
        }
        #endregion
    }
}

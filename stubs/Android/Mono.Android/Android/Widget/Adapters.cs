// Stand-in for Mono.Android's adapters and adapter views: ListView and Spinner ask their
// adapter for item views as Android does (during the layout pass, again after the adapter
// or the header views change), keep their selection, and raise ItemClick / ItemSelected.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Emulator;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter
    {
        int Count { get; }

        long GetItemId(int position);

        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter
    {
        bool IsEnabled(int position);
    }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        public abstract int Count { get; }

        public virtual int ViewTypeCount => 1;

        public abstract long GetItemId(int position);

        public virtual int GetItemViewType(int position) => 0;

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);

        public virtual bool IsEnabled(int position) => true;
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        private readonly Context context;
        private readonly IList<T> objects;
        private readonly int resource;
        private int dropDownResource;

        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
        {
            this.context = context;
            resource = dropDownResource = textViewResourceId;
            this.objects = objects;
        }

        public override T this[int position] => objects[position];

        public override int Count => objects.Count;

        public override long GetItemId(int position) => position;

        public void SetDropDownViewResource(int resource) => dropDownResource = resource;

        /// <summary>
        /// convertView is ignored and a fresh view is inflated every time; Android reuses
        /// convertView when one is passed.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent) => Bind(resource, position, parent);

        public override View GetDropDownView(int position, View convertView, ViewGroup parent) => Bind(dropDownResource, position, parent);

        private View Bind(int layout, int position, ViewGroup parent)
        {
            var view = LayoutInflater.From(context).Inflate(layout, parent, false);
            // When the layout's root is not a TextView, this falls back to the view with id Text1;
            // Android's adapter throws IllegalStateException unless it was given a TextView field
            // id.
            var text = view as TextView ?? view.FindViewById<TextView>(Android.Resource.Id.Text1);
            text.Text = objects[position]?.ToString();
            return view;
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }

        internal abstract IAdapter RawAdapter { get; }

        public int Count => RawAdapter?.Count ?? 0;

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        internal bool RaiseItemClick(int position, long id)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(position, id));
            return ItemClick != null;
        }

        internal void RaiseItemSelected(int position, long id)
        {
            // Android calls onNothingSelected for a negative position; here nothing is raised.
            if (position >= 0) ItemSelected?.Invoke(this, new ItemSelectedEventArgs(position, id));
        }

        public interface IOnItemClickListener
        {
            void OnItemClick(AdapterView parent, View view, int position, long id);
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int position, long id)
            {
                Position = position;
                Id = id;
            }

            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(int position, long id) : base(position, id) { }
        }
    }

    public class ListView : AdapterView
    {
        private readonly List<(View View, bool Selectable)> headers = new List<(View, bool)>();
        private IListAdapter adapter;
        private List<View> items;
        private int selection;

        public ListView(Context context) : base(context) { }

        public IListAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter = value;
                DataChanged();
            }
        }

        internal override IAdapter RawAdapter => adapter;

        public int FirstVisiblePosition { get; private set; }

        // The ListFragment that shows this list hears its item clicks.
        internal Action<View, int, long> ListItemClick { get; set; }

        public void AddHeaderView(View v, Java.Lang.Object data, bool isSelectable)
        {
            // data is dropped; Android returns it as the header's item.
            headers.Add((v, isSelectable));
            DataChanged();
        }

        public void SetSelectionFromTop(int position, int y)
        {
            // y is ignored. The position becomes FirstVisiblePosition at the next layout pass,
            // clamped to the items.
            selection = position;
            RequestLayout();
        }

        private void DataChanged()
        {
            items = null;
            RequestLayout();
        }

        // Item views as the list shows them: the header views, then one view per adapter item.
        internal IReadOnlyList<View> ItemViews
        {
            get
            {
                if (items != null) return items;
                items = headers.Select(h => h.View).ToList();
                // Views are made for every item, not only the ones on screen as on Android, and
                // convertView is always null, so none are reused.
                for (var i = 0; adapter != null && i < adapter.Count; i++) items.Add(adapter.GetView(i, null, this));
                return items;
            }
        }

        internal long ItemId(int position) => position < headers.Count ? -1 : adapter.GetItemId(position - headers.Count);

        internal bool IsItemEnabled(int position)
        {
            if (position < 0 || position >= ItemViews.Count) return false;
            return position < headers.Count ? headers[position].Selectable : adapter.IsEnabled(position - headers.Count);
        }

        public bool PerformItemClick(View view, int position, long id)
        {
            var handled = RaiseItemClick(position, id);
            ListItemClick?.Invoke(view, position, id);
            return handled || ListItemClick != null;
        }

        internal override void Layout(int width, int height)
        {
            base.Layout(width, height);
            foreach (var item in ItemViews.ToArray()) item.Layout(width, height / 8);
            FirstVisiblePosition = Math.Max(0, Math.Min(selection, ItemViews.Count - 1));
        }
    }

    public class Spinner : AdapterView
    {
        private ISpinnerAdapter adapter;
        private int reported = -1;

        public Spinner(Context context) : base(context) { }

        public ISpinnerAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter = value;
                reported = -1;
                SelectedItemPosition = adapter != null && adapter.Count > 0 ? 0 : -1;
                RequestLayout();
            }
        }

        internal override IAdapter RawAdapter => adapter;

        public int SelectedItemPosition { get; private set; } = -1;

        public void SetSelection(int position)
        {
            SelectedItemPosition = position;
            RequestLayout();
        }

        internal View DropDownView(int position) => adapter.GetDropDownView(position, null, this);

        // Android tells the listener about the selection once the spinner is laid out, and again after each change.
        internal override void Layout(int width, int height)
        {
            base.Layout(width, height);
            if (reported == SelectedItemPosition) return;
            reported = SelectedItemPosition;
            RaiseItemSelected(reported, reported < 0 ? long.MinValue : adapter.GetItemId(reported));
        }
    }
}

// Stand-in for the support library's Android.Support.V4.View: ViewPager asks its adapter for
// the current page and the pages either side (as many as OffscreenPageLimit), drops the
// others, and raises PageScrolled when the page changes.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;

        internal event Action Changed;

        public abstract int Count { get; }

        public abstract Java.Lang.Object InstantiateItem(ViewGroup container, int position);

        public abstract void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object);

        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);

        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;

        public virtual void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public class ViewPager : ViewGroup
    {
        private readonly SortedDictionary<int, Java.Lang.Object> pages = new SortedDictionary<int, Java.Lang.Object>();
        private PagerAdapter adapter;

        public ViewPager(Context context) : base(context) { }

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                {
                    adapter.Changed -= DataSetChanged;
                    foreach (var page in pages.ToList()) adapter.DestroyItem(this, page.Key, page.Value);
                    pages.Clear();
                }
                adapter = value;
                current = 0;
                if (adapter != null) adapter.Changed += DataSetChanged;
                RequestLayout();
            }
        }

        private int current;

        public int CurrentItem
        {
            get => current;
            set => SetCurrentItem(value, true);
        }

        public int OffscreenPageLimit { get; set; } = 1;

        public event EventHandler<PageScrolledEventArgs> PageScrolled;

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.Count == 0) return;
            item = Math.Max(0, Math.Min(item, adapter.Count - 1));
            current = item;
            RequestLayout();
            // smoothScroll is ignored and the page changes at once. PageScrolled is raised once
            // with empty arguments, whereas the support library raises it repeatedly with position
            // and offset while scrolling.
            PageScrolled?.Invoke(this, new PageScrolledEventArgs());
        }

        // The view of the page on screen.
        internal Android.Views.View CurrentPageView =>
            adapter != null && pages.TryGetValue(CurrentItem, out var page) ? ChildViews.FirstOrDefault(v => adapter.IsViewFromObject(v, page)) : null;

        internal override Android.Views.View FindViewTraversal(int id)
        {
            if (Id == id) return this;
            return CurrentPageView?.FindViewById(id) ?? base.FindViewTraversal(id);
        }

        internal override void Layout(int width, int height)
        {
            Populate();
            base.Layout(width, height);
        }

        private void Populate()
        {
            if (adapter == null) return;
            var count = adapter.Count;
            var first = Math.Max(0, CurrentItem - OffscreenPageLimit);
            var last = Math.Min(count - 1, CurrentItem + OffscreenPageLimit);
            foreach (var page in pages.Where(p => p.Key < first || p.Key > last).ToList())
            {
                pages.Remove(page.Key);
                adapter.DestroyItem(this, page.Key, page.Value);
            }
            for (var i = first; i <= last; i++)
                if (!pages.ContainsKey(i)) pages[i] = adapter.InstantiateItem(this, i);
        }

        private void DataSetChanged()
        {
            // Only PositionNone is acted on here. A page whose GetItemPosition reports a new index
            // stays under its old key, whereas the support library moves it to that index.
            foreach (var page in pages.ToList().Where(p => adapter.GetItemPosition(p.Value) == PagerAdapter.PositionNone))
            {
                pages.Remove(page.Key);
                adapter.DestroyItem(this, page.Key, page.Value);
            }
            if (adapter.Count > 0 && current >= adapter.Count) current = adapter.Count - 1;
            RequestLayout();
        }

        public class PageScrolledEventArgs : EventArgs
        {
        }
    }
}

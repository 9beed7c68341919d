// Stand-in for the support library's DialogFragment, ListFragment, the fragment pager
// adapters and ActionBarDrawerToggle. A DialogFragment shows its dialog while started and is
// removed when the dialog is dismissed; a ListFragment's list hands item clicks to
// OnListItemClick; the pager adapters add their pages as fragments of the pager.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Emulator;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
    public class DialogFragment : Fragment
    {
        private bool dismissed;
        private bool viewDestroyed;

        public Dialog Dialog { get; private set; }

        public bool Cancelable { get; set; } = true;

        public void Show(FragmentManager manager, string tag)
        {
            dismissed = false;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public int Show(FragmentTransaction transaction, string tag)
        {
            dismissed = false;
            transaction.Add(this, tag);
            return transaction.Commit();
        }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        public void Dismiss()
        {
            if (dismissed) return;
            dismissed = true;
            Dialog?.Dismiss();
            viewDestroyed = true;
            FragmentManager?.BeginTransaction().Remove(this).Commit();
        }

        internal override void CreateView(FragmentManager manager)
        {
            if (Id != 0)
            {
                base.CreateView(manager);
                return;
            }
            viewDestroyed = false;
            Dialog = OnCreateDialog(null);
            Dialog.Dismissed = d =>
            {
                if (!viewDestroyed) Dismiss();
            };
            var view = OnCreateView(LayoutInflater.From(Activity), null, null);
            if (view != null)
            {
                Dialog.SetContentView(view);
                OnViewCreated(view, null);
            }
            Dialog.SetCancelable(Cancelable);
        }

        internal override void Started() => Dialog?.Show();

        internal override void Stopping() => Dialog?.Hide();

        internal override void DestroyingView()
        {
            viewDestroyed = true;
            Dialog?.Dismiss();
            Dialog = null;
        }
    }

    public class ListFragment : Fragment
    {
        private IListAdapter adapter;
        private ListView list;

        public ListView ListView => list;

        public IListAdapter ListAdapter
        {
            get => adapter;
            set
            {
                adapter = value;
                if (list != null) list.Adapter = value;
            }
        }

        public override Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var frame = new FrameLayout(Activity);
            frame.AddView(new ListView(Activity) { Id = Android.Resource.Id.List });
            frame.AddView(new TextView(Activity) { Id = Android.Resource.Id.Empty, Visibility = ViewStates.Gone });
            return frame;
        }

        public virtual void OnListItemClick(ListView l, Views.View v, int position, long id) { }

        internal override void ViewCreated(Views.View view)
        {
            list = view as ListView ?? view.FindViewById<ListView>(Android.Resource.Id.List)
                ?? throw new System.InvalidOperationException("Your content must have a ListView whose id attribute is 'android.R.id.list'");
            list.ListItemClick = (v, position, id) => OnListItemClick(list, v, position, id);
            if (adapter != null) list.Adapter = adapter;
        }

        internal override void DestroyingView() => list = null;
    }

    public abstract class FragmentPagerAdapter : PagerAdapter
    {
        private readonly FragmentManager manager;

        protected FragmentPagerAdapter(FragmentManager fm) { manager = fm; }

        public abstract Fragment GetItem(int position);

        public virtual long GetItemId(int position) => position;

        // Pages are tagged "android:switcher:<pager id>:<item id>", so they can be found again by tag.
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            // Each page's transaction commits at once here. The support library collects them into
            // one transaction and commits it in FinishUpdate. It also sets each page's menu
            // visibility and user-visible hint, which this stub never does.
            var name = string.Format("android:switcher:{0}:{1}", container.Id, GetItemId(position));
            var fragment = manager.FindFragmentByTag(name);
            if (fragment != null) manager.BeginTransaction().Attach(fragment).Commit();
            else
            {
                fragment = GetItem(position);
                manager.BeginTransaction().Add(container.Id, fragment, name).Commit();
            }
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) =>
            manager.BeginTransaction().Detach((Fragment)@object).Commit();

        public override bool IsViewFromObject(Views.View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
    }

    public abstract class FragmentStatePagerAdapter : PagerAdapter
    {
        private readonly FragmentManager manager;
        private readonly Dictionary<int, Fragment> fragments = new Dictionary<int, Fragment>();

        protected FragmentStatePagerAdapter(FragmentManager fm) { manager = fm; }

        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            if (fragments.TryGetValue(position, out var existing)) return existing;
            var fragment = GetItem(position);
            fragments[position] = fragment;
            manager.BeginTransaction().Add(container.Id, fragment, null).Commit();
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            // The page's state is not kept here, so a page brought back later is built afresh by
            // GetItem. The support library saves each removed page's state and restores it.
            fragments.Remove(position);
            manager.BeginTransaction().Remove((Fragment)@object).Commit();
        }

        public override bool IsViewFromObject(Views.View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
    }

    public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
    {
        private readonly DrawerLayout drawerLayout;

        public ActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, int drawerImageRes, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            // The drawer image and both content-description resources are ignored here. The
            // support library uses them for the home indicator and its accessibility text.
            this.drawerLayout = drawerLayout;
        }

        /// <summary>
        /// Does nothing in this stub. The support library updates the home indicator to match
        /// whether the drawer is open.
        /// </summary>
        public void SyncState() { }

        public void OnConfigurationChanged(Configuration newConfig) { }

        // The action bar's home button opens and closes the drawer.
        public bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item == null || item.ItemId != Android.Resource.Id.Home) return false;
            var drawer = drawerLayout.FirstDrawer;
            if (drawer == null) return false;
            if (drawerLayout.IsDrawerOpen(drawer)) drawerLayout.CloseDrawer(drawer);
            else drawerLayout.OpenDrawer(drawer);
            return true;
        }

        public virtual void OnDrawerClosed(Views.View drawerView) { }

        public virtual void OnDrawerOpened(Views.View drawerView) { }
    }
}

// Stand-in for the support library's DrawerLayout: its drawers (children with a
// layout_gravity) open and close, telling the drawer listener and raising DrawerOpened /
// DrawerClosed.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;

namespace Android.Support.V4.Widget
{
    public class DrawerLayout : ViewGroup
    {
        private readonly HashSet<Android.Views.View> open = new HashSet<Android.Views.View>();
        private IDrawerListener listener;

        public DrawerLayout(Context context) : base(context) { }

        public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;

        public event EventHandler<DrawerClosedEventArgs> DrawerClosed;

        internal Android.Views.View FirstDrawer => ChildViews.FirstOrDefault(c => c.LayoutGravity != null);

        public void SetDrawerListener(IDrawerListener listener) => this.listener = listener;

        public void SetDrawerShadow(int shadowDrawableResId, int gravity) { }

        public bool IsDrawerOpen(Android.Views.View drawer) => open.Contains(drawer);

        public void OpenDrawer(Android.Views.View drawerView)
        {
            // The drawer opens at once, and the listener and event fire immediately. The support
            // library animates the drawer and reports it open once it has settled.
            if (!open.Add(drawerView)) return;
            listener?.OnDrawerOpened(drawerView);
            DrawerOpened?.Invoke(this, new DrawerOpenedEventArgs());
        }

        public void CloseDrawer(Android.Views.View drawerView)
        {
            if (!open.Remove(drawerView)) return;
            listener?.OnDrawerClosed(drawerView);
            DrawerClosed?.Invoke(this, new DrawerClosedEventArgs());
        }

        public interface IDrawerListener
        {
            void OnDrawerClosed(Android.Views.View drawerView);

            void OnDrawerOpened(Android.Views.View drawerView);
        }

        public class DrawerOpenedEventArgs : EventArgs
        {
        }

        public class DrawerClosedEventArgs : EventArgs
        {
        }
    }
}

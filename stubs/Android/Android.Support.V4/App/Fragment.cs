// Stand-in for the support library's Android.Support.V4.App.Fragment and FragmentActivity:
// fragments follow their host (activity or parent fragment) through Android's lifecycle,
// synchronously: attach, create, create view into their container, activity-created, start,
// resume, and back down again.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Emulator;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        private FragmentManager child;

        public Fragment() { }

        public Bundle Arguments { get; set; }

        public FragmentActivity Activity { get; private set; }

        public Resources Resources => (Activity ?? throw new InvalidOperationException("Fragment " + this + " not attached to Activity")).Resources;

        public FragmentManager FragmentManager { get; private set; }

        public FragmentManager ChildFragmentManager => child ?? (child = new FragmentManager(this) { HostState = State });

        public Fragment ParentFragment { get; private set; }

        public Fragment TargetFragment { get; private set; }

        public Views.View View { get; private set; }

        public string Tag { get; internal set; }

        public int Id { get; internal set; }

        public bool HasOptionsMenu { get; set; }

        // 0 none, 1 created, 2 activity created, 3 started, 4 resumed.
        internal int State { get; private set; }

        internal bool IsDetached { get; set; }

        internal bool FromLayout { get; set; }

        /// <summary>
        /// The request code is dropped here, unlike the support library, which keeps it as the
        /// fragment's TargetRequestCode.
        /// </summary>
        public void SetTargetFragment(Fragment fragment, int requestCode)
        {
            TargetFragment = fragment;
        }

        public void StartActivity(Intent intent) => Host.StartActivity(intent);

        public void StartActivityForResult(Intent intent, int requestCode) => Device.StartActivity(Host, intent, requestCode, this);

        private FragmentActivity Host => Activity ?? throw new InvalidOperationException("Fragment " + this + " not attached to Activity");

        public virtual void OnAttach(Context context) { }

        public virtual void OnCreate(Bundle savedInstanceState) { }

        public virtual Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(Views.View view, Bundle savedInstanceState) { }

        public virtual void OnActivityCreated(Bundle savedInstanceState) { }

        public virtual void OnViewStateRestored(Bundle savedInstanceState) { }

        public virtual void OnStart() { }

        public virtual void OnResume() { }

        public virtual void OnPause() { }

        public virtual void OnStop() { }

        public virtual void OnDestroyView() { }

        public virtual void OnDestroy() { }

        public virtual void OnDetach() { }

        public virtual void OnSaveInstanceState(Bundle outState) { }

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }

        public override string ToString() => GetType().Name + (Tag == null ? "" : "{" + Tag + "}");

        // Moves the fragment up or down Android's lifecycle to the given state.
        internal void MoveTo(int target, FragmentManager manager)
        {
            while (State < target)
            {
                switch (State)
                {
                    case 0:
                        FragmentManager = manager;
                        ParentFragment = manager.ParentFragment;
                        Activity = manager.Activity;
                        OnAttach(Activity);
                        // Saved state is never restored in this stub, because every lifecycle
                        // callback gets a null bundle. The support library passes the state saved
                        // before the fragment was recreated.
                        OnCreate(null);
                        State = 1;
                        child?.MoveHost(1);
                        break;
                    case 1:
                        if (!FromLayout) CreateView(manager);
                        OnActivityCreated(null);
                        OnViewStateRestored(null);
                        State = 2;
                        child?.MoveHost(2);
                        break;
                    case 2:
                        OnStart();
                        State = 3;
                        Started();
                        child?.MoveHost(3);
                        break;
                    case 3:
                        OnResume();
                        State = 4;
                        child?.MoveHost(4);
                        break;
                }
            }
            while (State > target)
            {
                switch (State)
                {
                    case 4:
                        child?.MoveHost(3);
                        OnPause();
                        State = 3;
                        break;
                    case 3:
                        child?.MoveHost(2);
                        Stopping();
                        OnStop();
                        State = 2;
                        break;
                    case 2:
                        child?.MoveHost(1);
                        OnDestroyView();
                        DestroyingView();
                        (View?.Parent as ViewGroup)?.RemoveView(View);
                        View = null;
                        FromLayout = false;
                        State = 1;
                        break;
                    case 1:
                        child?.MoveHost(0);
                        OnDestroy();
                        OnDetach();
                        Activity = null;
                        FragmentManager = null;
                        State = 0;
                        break;
                }
            }
        }

        // The view goes into the view with the fragment's id (none for a fragment added by tag only).
        internal virtual void CreateView(FragmentManager manager)
        {
            var container = Id == 0 ? null : manager.FindContainer(Id) as ViewGroup;
            if (Id != 0 && container == null)
                throw new InvalidOperationException(string.Format("No view found for id 0x{0:x} ({1}) for fragment {2}", Id, Device.Resources.NameOf(Id), this));
            View = OnCreateView(LayoutInflater.From(Activity), container, null);
            if (View == null) return;
            ViewCreated(View);
            container?.AddView(View);
            OnViewCreated(View, null);
        }

        internal Views.View CreateViewFromLayout(ViewGroup parent)
        {
            View = OnCreateView(LayoutInflater.From(Activity), parent, null);
            if (View == null) throw new InvalidOperationException("Fragment " + GetType().FullName + " did not create a view.");
            if (View.Id == 0) View.Id = Id;
            ViewCreated(View);
            OnViewCreated(View, null);
            return View;
        }

        internal void Dispatch(Action<Fragment> action)
        {
            action(this);
            child?.ForEachAdded(f => f.Dispatch(action));
        }

        internal virtual void ViewCreated(Views.View view) { }

        internal virtual void Started() { }

        internal virtual void Stopping() { }

        internal virtual void DestroyingView() { }
    }

    public class FragmentActivity : Android.App.Activity
    {
        private FragmentManager manager;
        private object resultTarget;

        public FragmentManager SupportFragmentManager => manager ?? (manager = new FragmentManager(this));

        internal override void MoveFragments(int state) => SupportFragmentManager.MoveHost(state);

        internal override void DispatchCreateOptionsMenu(IMenu menu)
        {
            var inflater = MenuInflater;
            SupportFragmentManager.ForEachAdded(f => f.Dispatch(x =>
            {
                if (x.HasOptionsMenu) x.OnCreateOptionsMenu(menu, inflater);
            }));
        }

        internal override bool DispatchOptionsItemSelected(IMenuItem item)
        {
            var handled = false;
            SupportFragmentManager.ForEachAdded(f => f.Dispatch(x =>
            {
                if (!handled && x.HasOptionsMenu) handled = x.OnOptionsItemSelected(item);
            }));
            return handled;
        }

        internal override void DeliverResult(int requestCode, Android.App.Result resultCode, Intent data, object target)
        {
            resultTarget = target;
            try { base.DeliverResult(requestCode, resultCode, data, target); }
            finally { resultTarget = null; }
        }

        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            (resultTarget as Fragment)?.OnActivityResult(requestCode, (int)resultCode, data);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // Each fragment writes into a fresh Bundle that is then dropped, and outState is left
            // untouched, so nothing survives. The support library stores fragment state in
            // outState to recreate the fragments later.
            SupportFragmentManager.ForEachAdded(f => f.Dispatch(x => x.OnSaveInstanceState(new Bundle())));
        }
    }
}

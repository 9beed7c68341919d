// Stand-in for the support library's FragmentManager and FragmentTransaction: the fragments
// of an activity (or of a parent fragment), found by id or tag, changed by transactions that
// run at once.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;

namespace Android.Support.V4.App
{
    public class FragmentManager : Java.Lang.Object
    {
        private readonly List<Fragment> added = new List<Fragment>();
        private readonly List<Fragment> active = new List<Fragment>();
        private readonly FragmentActivity host;

        internal FragmentManager(FragmentActivity host) { this.host = host; }

        internal FragmentManager(Fragment parent) { ParentFragment = parent; }

        internal Fragment ParentFragment { get; }

        internal FragmentActivity Activity => host ?? ParentFragment.Activity;

        internal int HostState { get; set; }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentById(int id) => added.LastOrDefault(f => f.Id == id) ?? active.LastOrDefault(f => f.Id == id);

        public Fragment FindFragmentByTag(string tag) => added.LastOrDefault(f => f.Tag == tag) ?? active.LastOrDefault(f => f.Tag == tag);

        internal Views.View FindContainer(int id) => ParentFragment != null ? ParentFragment.View?.FindViewById(id) : host.FindViewById(id);

        internal void ForEachAdded(Action<Fragment> action)
        {
            foreach (var f in added.ToArray()) action(f);
        }

        internal void MoveHost(int state)
        {
            HostState = state;
            foreach (var f in active.ToArray()) Move(f);
        }

        internal void Execute(FragmentTransaction.Command command, Fragment fragment)
        {
            switch (command)
            {
                case FragmentTransaction.Command.Add:
                    Add(fragment);
                    Move(fragment);
                    break;
                case FragmentTransaction.Command.Replace:
                    foreach (var old in added.Where(f => f.Id == fragment.Id && f != fragment).ToList()) Remove(old);
                    Add(fragment);
                    Move(fragment);
                    break;
                case FragmentTransaction.Command.Remove:
                    Remove(fragment);
                    break;
                case FragmentTransaction.Command.Detach:
                    fragment.IsDetached = true;
                    added.Remove(fragment);
                    Move(fragment);
                    break;
                case FragmentTransaction.Command.Attach:
                    fragment.IsDetached = false;
                    if (!added.Contains(fragment)) added.Add(fragment);
                    Move(fragment);
                    break;
            }
        }

        // A fragment named by a <fragment> element: created with its view at once, for the layout to hold.
        internal Views.View AddFromLayout(Fragment fragment, ViewGroup parent)
        {
            fragment.FromLayout = true;
            if (!added.Contains(fragment)) Add(fragment);
            fragment.MoveTo(1, this);
            var view = fragment.CreateViewFromLayout(parent);
            if (HostState > 1) fragment.MoveTo(HostState, this);
            return view;
        }

        private void Add(Fragment fragment)
        {
            if (added.Contains(fragment)) throw new InvalidOperationException("Fragment already added: " + fragment);
            if (!active.Contains(fragment)) active.Add(fragment);
            added.Add(fragment);
        }

        private void Remove(Fragment fragment)
        {
            added.Remove(fragment);
            active.Remove(fragment);
            fragment.MoveTo(0, this);
        }

        // Added fragments follow the host; detached ones keep no view; removed ones are destroyed.
        private void Move(Fragment fragment)
        {
            var target = !active.Contains(fragment) ? 0 : fragment.IsDetached ? Math.Min(1, HostState) : HostState;
            fragment.MoveTo(target, this);
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager manager;
        private readonly List<(Command Command, Fragment Fragment)> ops = new List<(Command, Fragment)>();

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        public FragmentTransaction Add(Fragment fragment, string tag) => Push(Command.Add, fragment, 0, tag);

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Push(Command.Add, fragment, containerViewId, tag);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Push(Command.Replace, fragment, containerViewId, null);

        public FragmentTransaction Remove(Fragment fragment) => Push(Command.Remove, fragment);

        public FragmentTransaction Detach(Fragment fragment) => Push(Command.Detach, fragment);

        public FragmentTransaction Attach(Fragment fragment) => Push(Command.Attach, fragment);

        public int Commit()
        {
            foreach (var op in ops) manager.Execute(op.Command, op.Fragment);
            ops.Clear();
            return -1;
        }

        private FragmentTransaction Push(Command command, Fragment fragment, int containerViewId = -1, string tag = null)
        {
            // Here the id and tag are overwritten silently. The support library throws when a
            // fragment already has a different tag or container id, and it also throws for Replace
            // with container id 0.
            if (containerViewId >= 0) fragment.Id = containerViewId;
            if (tag != null) fragment.Tag = tag;
            ops.Add((command, fragment));
            return this;
        }

        internal enum Command
        {
            Add,
            Replace,
            Remove,
            Detach,
            Attach
        }
    }
}

// Stand-in for the support library's FragmentManager and FragmentTransaction: the fragments
// of an activity (or of a parent fragment), found by id or tag, changed by transactions that
// run at once, with a back stack that Back pops.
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
        private readonly Stack<List<FragmentTransaction.Op>> backStack = new Stack<List<FragmentTransaction.Op>>();
        private readonly FragmentActivity host;

        internal FragmentManager(FragmentActivity host) { this.host = host; }

        internal FragmentManager(Fragment parent) { ParentFragment = parent; }

        internal Fragment ParentFragment { get; }

        internal FragmentActivity Activity => host ?? ParentFragment.Activity;

        internal int HostState { get; set; }

        public IList<Fragment> Fragments => added.ToList();

        public int BackStackEntryCount => backStack.Count;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentById(int id) => added.LastOrDefault(f => f.Id == id) ?? active.LastOrDefault(f => f.Id == id);

        public Fragment FindFragmentByTag(string tag) => added.LastOrDefault(f => f.Tag == tag) ?? active.LastOrDefault(f => f.Tag == tag);

        public bool ExecutePendingTransactions() => false;

        public void PopBackStack() => PopBackStackImmediate();

        public bool PopBackStackImmediate()
        {
            if (backStack.Count == 0) return false;
            var ops = backStack.Pop();
            for (var i = ops.Count - 1; i >= 0; i--) Undo(ops[i]);
            return true;
        }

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

        internal void Execute(List<FragmentTransaction.Op> ops, bool addToBackStack)
        {
            foreach (var op in ops)
            {
                switch (op.Command)
                {
                    case FragmentTransaction.Command.Add:
                        Add(op.Fragment);
                        break;
                    case FragmentTransaction.Command.Replace:
                        op.Removed = added.Where(f => f.Id == op.Fragment.Id && f != op.Fragment).ToList();
                        foreach (var old in op.Removed) Remove(old);
                        Add(op.Fragment);
                        break;
                    case FragmentTransaction.Command.Remove:
                        Remove(op.Fragment);
                        break;
                    case FragmentTransaction.Command.Hide:
                    case FragmentTransaction.Command.Show:
                        SetHidden(op.Fragment, op.Command == FragmentTransaction.Command.Hide);
                        break;
                    case FragmentTransaction.Command.Detach:
                        op.Fragment.IsDetached = true;
                        added.Remove(op.Fragment);
                        Move(op.Fragment);
                        break;
                    case FragmentTransaction.Command.Attach:
                        op.Fragment.IsDetached = false;
                        if (!added.Contains(op.Fragment)) added.Add(op.Fragment);
                        Move(op.Fragment);
                        break;
                }
            }
            if (addToBackStack) backStack.Push(ops);
        }

        // A fragment named by a <fragment> element: created with its view at once, for the layout to hold.
        internal Views.View AddFromLayout(Fragment fragment, ViewGroup parent)
        {
            fragment.FromLayout = true;
            if (!added.Contains(fragment)) Add(fragment, false);
            fragment.MoveTo(1, this);
            var view = fragment.CreateViewFromLayout(parent);
            if (HostState > 1) fragment.MoveTo(HostState, this);
            return view;
        }

        private void Add(Fragment fragment, bool move = true)
        {
            if (added.Contains(fragment)) throw new InvalidOperationException("Fragment already added: " + fragment);
            fragment.InManager = true;
            if (!active.Contains(fragment)) active.Add(fragment);
            added.Add(fragment);
            if (move) Move(fragment);
        }

        private void Remove(Fragment fragment)
        {
            added.Remove(fragment);
            active.Remove(fragment);
            fragment.InManager = false;
            fragment.MoveTo(0, this);
        }

        private void SetHidden(Fragment fragment, bool hidden)
        {
            if (fragment.IsHidden == hidden) return;
            fragment.IsHidden = hidden;
            if (fragment.View != null) fragment.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            fragment.OnHiddenChanged(hidden);
        }

        private void Move(Fragment fragment)
        {
            var target = !active.Contains(fragment) ? 0 : fragment.IsDetached ? Math.Min(1, HostState) : HostState;
            fragment.MoveTo(target, this);
        }

        private void Undo(FragmentTransaction.Op op)
        {
            switch (op.Command)
            {
                case FragmentTransaction.Command.Add:
                    Remove(op.Fragment);
                    break;
                case FragmentTransaction.Command.Replace:
                    Remove(op.Fragment);
                    foreach (var old in op.Removed) Add(old);
                    break;
                case FragmentTransaction.Command.Remove:
                    Add(op.Fragment);
                    break;
                case FragmentTransaction.Command.Hide:
                case FragmentTransaction.Command.Show:
                    SetHidden(op.Fragment, op.Command == FragmentTransaction.Command.Show);
                    break;
                case FragmentTransaction.Command.Detach:
                case FragmentTransaction.Command.Attach:
                    op.Fragment.IsDetached = op.Command == FragmentTransaction.Command.Attach;
                    if (op.Fragment.IsDetached) added.Remove(op.Fragment);
                    else if (!added.Contains(op.Fragment)) added.Add(op.Fragment);
                    Move(op.Fragment);
                    break;
            }
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager manager;
        private readonly List<Op> ops = new List<Op>();
        private bool addToBackStack;
        private bool committed;

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        public FragmentTransaction Add(Fragment fragment, string tag) => Push(Command.Add, fragment, 0, tag);

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Push(Command.Add, fragment, containerViewId, null);

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Push(Command.Add, fragment, containerViewId, tag);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Push(Command.Replace, fragment, containerViewId, null);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Push(Command.Replace, fragment, containerViewId, tag);

        public FragmentTransaction Remove(Fragment fragment) => Push(Command.Remove, fragment);

        public FragmentTransaction Hide(Fragment fragment) => Push(Command.Hide, fragment);

        public FragmentTransaction Show(Fragment fragment) => Push(Command.Show, fragment);

        public FragmentTransaction Detach(Fragment fragment) => Push(Command.Detach, fragment);

        public FragmentTransaction Attach(Fragment fragment) => Push(Command.Attach, fragment);

        public FragmentTransaction AddToBackStack(string name)
        {
            addToBackStack = true;
            return this;
        }

        public int Commit()
        {
            if (committed) throw new InvalidOperationException("commit already called");
            committed = true;
            manager.Execute(ops, addToBackStack);
            return addToBackStack ? manager.BackStackEntryCount - 1 : -1;
        }

        public int CommitAllowingStateLoss() => Commit();

        private FragmentTransaction Push(Command command, Fragment fragment, int containerViewId = -1, string tag = null)
        {
            if (containerViewId >= 0) fragment.Id = containerViewId;
            if (tag != null) fragment.Tag = tag;
            ops.Add(new Op { Command = command, Fragment = fragment });
            return this;
        }

        internal enum Command
        {
            Add,
            Replace,
            Remove,
            Hide,
            Show,
            Detach,
            Attach
        }

        internal sealed class Op
        {
            public Command Command;
            public Fragment Fragment;
            public List<Fragment> Removed = new List<Fragment>();
        }
    }
}

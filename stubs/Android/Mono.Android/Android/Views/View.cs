// Stand-in for Mono.Android's Android.Views: the view tree. Views keep their state (id, tag,
// visibility, enabled, size once laid out) and raise their events; a layout pass (posted on
// the device's main thread whenever the tree changes) sizes them and calls layout listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Emulator;
using Android.OS;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        Start = 8388611
    }

    [Flags]
    public enum SoftInput
    {
        StateVisible = 4
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        private readonly float x;
        private readonly float y;

        internal MotionEvent(MotionEventActions action, float x, float y)
        {
            Action = action;
            this.x = x;
            this.y = y;
        }

        public MotionEventActions Action { get; }

        public float GetX() => x;

        public float GetY() => y;
    }

    public interface IViewParent
    {
    }

    public class View : Java.Lang.Object
    {
        private static readonly IBinder Token = new WindowBinder();
        private readonly List<IOnLayoutChangeListener> layoutListeners = new List<IOnLayoutChangeListener>();
        private ViewStates visibility;

        public View(Context context) { }

        /// <summary>
        /// Starts at 0 here; Android starts every view at NO_ID (-1).
        /// </summary>
        public virtual int Id { get; set; }

        public Java.Lang.Object Tag { get; set; }

        public virtual ViewStates Visibility
        {
            get => visibility;
            set { visibility = value; RequestLayout(); }
        }

        public virtual bool Enabled { get; set; } = true;

        public IViewParent Parent { get; internal set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public int Width { get; internal set; }

        public int Height { get; internal set; }

        /// <summary>
        /// Every view gets the same token here, attached or not; Android gives null while a view is
        /// not attached to a window.
        /// </summary>
        public IBinder WindowToken => Token;

        public ViewTreeObserver ViewTreeObserver => Device.TreeObserver;

        // The background set last (a drawable's name or a colour), for the tests to read.
        internal string BackgroundName { get; private set; }

        internal string LayoutGravity { get; set; }

        // Attributes the layout gave this view, for the view types that read more than the common ones.
        internal virtual void ApplyAttributes(Func<string, string> attribute) { }

        public event EventHandler Click;

        public event EventHandler<TouchEventArgs> Touch;

        public void Invalidate() { }

        // A touch on the view; true when a handler took it.
        internal bool DispatchTouch(MotionEvent e)
        {
            if (Touch == null) return false;
            var args = new TouchEventArgs(true, e);
            Touch(this, args);
            return args.Handled;
        }

        public virtual bool PerformClick()
        {
            if (Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        public T FindViewById<T>(int id) where T : View => (T)FindViewTraversal(id);

        public View FindViewById(int id) => FindViewTraversal(id);

        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        /// <summary>
        /// Always true here; Android returns false for a view that cannot take focus.
        /// </summary>
        public bool RequestFocus() => true;

        public void SetBackgroundResource(int resid) => BackgroundName = Device.Resources.NameOf(resid);

        public void SetBackgroundColor(Graphics.Color color) => BackgroundName = color.ToString();

        public void AddOnLayoutChangeListener(IOnLayoutChangeListener listener)
        {
            layoutListeners.Add(listener);
            // Android does not request a layout when a listener is added; this stub does.
            RequestLayout();
        }

        public void RemoveOnLayoutChangeListener(IOnLayoutChangeListener listener) => layoutListeners.Remove(listener);

        public void RequestLayout() => Device.RequestLayout();

        public static View Inflate(Context context, int resource, ViewGroup root) => LayoutInflater.From(context).Inflate(resource, root);

        // One step of the device's layout pass: size the view, tell its listeners, then its children.
        internal virtual void Layout(int width, int height)
        {
            if (Width == width && Height == height) return;
            var (oldWidth, oldHeight) = (Width, Height);
            Width = width;
            Height = height;
            foreach (var listener in layoutListeners.ToArray())
                listener.OnLayoutChange(this, 0, 0, width, height, 0, 0, oldWidth, oldHeight);
        }

        internal virtual IEnumerable<View> ChildViews => Enumerable.Empty<View>();

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }

        public interface IOnLayoutChangeListener
        {
            void OnLayoutChange(View v, int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom);
        }

        private sealed class WindowBinder : Java.Lang.Object, IBinder { }
    }

    public abstract class ViewGroup : View, IViewParent
    {
        private readonly List<View> children = new List<View>();

        protected ViewGroup(Context context) : base(context) { }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public virtual void AddView(View child) => AddView(child, -1);

        public virtual void AddView(View child, int index)
        {
            // Android throws Java.Lang.IllegalStateException here rather than
            // InvalidOperationException.
            if (child.Parent != null) throw new InvalidOperationException("The specified child already has a parent.");
            if (index < 0) children.Add(child);
            else children.Insert(index, child);
            child.Parent = this;
            RequestLayout();
        }

        public virtual void RemoveView(View view)
        {
            if (children.Remove(view)) view.Parent = null;
            RequestLayout();
        }

        public void RemoveAllViews()
        {
            foreach (var child in children.ToArray()) RemoveView(child);
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id) return this;
            foreach (var child in children.ToArray())
            {
                var found = child.FindViewTraversal(id);
                if (found != null) return found;
            }
            return null;
        }

        internal override IEnumerable<View> ChildViews => children;

        internal override void Layout(int width, int height)
        {
            // Every child that is not Gone gets the group's full size and sits at 0,0; Android
            // measures and places children by their layout params.
            foreach (var child in children.ToArray())
                if (child.Visibility != ViewStates.Gone) child.Layout(width, height);
            base.Layout(width, height);
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            /// <summary>
            /// The sizes are dropped, so layout never reads them.
            /// </summary>
            public LayoutParams(int width, int height) { }
        }
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        private readonly List<IOnGlobalLayoutListener> listeners = new List<IOnGlobalLayoutListener>();

        internal ViewTreeObserver() { }

        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener)
        {
            lock (listeners) listeners.Add(listener);
            Device.RequestLayout();
        }

        public void RemoveGlobalOnLayoutListener(IOnGlobalLayoutListener listener) => RemoveOnGlobalLayoutListener(listener);

        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener listener)
        {
            lock (listeners) listeners.Remove(listener);
        }

        internal void DispatchGlobalLayout()
        {
            IOnGlobalLayoutListener[] current;
            lock (listeners) current = listeners.ToArray();
            foreach (var listener in current) listener.OnGlobalLayout();
        }

        public interface IOnGlobalLayoutListener
        {
            void OnGlobalLayout();
        }
    }

    public class Window : Java.Lang.Object
    {
        internal Window() { }

        /// <summary>
        /// The mode is ignored, so no soft keyboard is shown.
        /// </summary>
        public void SetSoftInputMode(SoftInput mode) { }
    }
}

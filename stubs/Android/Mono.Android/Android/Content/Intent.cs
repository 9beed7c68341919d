// Stand-in for Mono.Android's Android.Content.Intent: which screen or outside application to
// open, with the extras handed to it and the flags that shape the back stack.
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        ClearTop = 0x04000000,
        BroughtToFront = 0x00400000,
        FromBackground = 0x00000004
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string ExtraIntent = "android.intent.extra.INTENT";

        private Bundle extras;

        public Intent() { }

        public Intent(string action) { Action = action; }

        public Intent(string action, Net.Uri uri) : this(action) { Data = uri; }

        public Intent(Context packageContext, System.Type type) { Component = new ComponentName(packageContext, type); }

        public Intent(Intent other)
        {
            Action = other.Action;
            Data = other.Data;
            Type = other.Type;
            Component = other.Component;
            Flags = other.Flags;
            Categories = new List<string>(other.Categories);
            if (other.extras != null) extras = new Bundle(other.extras);
        }

        public string Action { get; set; }

        public Net.Uri Data { get; set; }

        public string Type { get; set; }

        internal ComponentName Component { get; private set; }

        public ActivityFlags Flags { get; set; }

        public ICollection<string> Categories { get; private set; } = new List<string>();

        public Bundle Extras => extras == null ? null : new Bundle(extras);

        private Bundle Values => extras ?? (extras = new Bundle());

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.Values.PutParcelable(ExtraIntent, target);
            chooser.Values.PutString("android.intent.extra.TITLE", title);
            return chooser;
        }

        public Intent SetAction(string action) { Action = action; return this; }

        /// <summary>
        /// Android's setType also clears any data set earlier. Here the data is kept.
        /// </summary>
        public Intent SetType(string type) { Type = type; return this; }

        /// <summary>
        /// Android's setData also clears any MIME type set earlier. Here the type is kept.
        /// </summary>
        public Intent SetData(Net.Uri data) { Data = data; return this; }

        public Intent SetDataAndType(Net.Uri data, string type) { Data = data; Type = type; return this; }

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

        /// <summary>
        /// Categories are a list here, so adding the same category twice keeps both. Android keeps
        /// them as a set.
        /// </summary>
        public Intent AddCategory(string category) { Categories.Add(category); return this; }

        public Intent PutExtra(string name, int value) { Values.PutInt(name, value); return this; }

        public Intent PutExtra(string name, bool value) { Values.PutBoolean(name, value); return this; }

        public Intent PutExtra(string name, string value) { Values.PutString(name, value); return this; }

        public Intent PutExtra(string name, IParcelable value) { Values.PutParcelable(name, value); return this; }

        public Intent PutExtras(Bundle bundle) { Values.PutAll(bundle); return this; }

        public bool HasExtra(string name) => extras != null && extras.ContainsKey(name);

        public void RemoveExtra(string name) => extras?.Remove(name);

        public int GetIntExtra(string name, int defaultValue) => extras == null ? defaultValue : extras.GetInt(name, defaultValue);

        public bool GetBooleanExtra(string name, bool defaultValue) => extras == null ? defaultValue : extras.GetBoolean(name, defaultValue);

        public string GetStringExtra(string name) => extras?.GetString(name);

        public IParcelable GetParcelableExtra(string name) => extras?.GetParcelable(name);

        /// <summary>
        /// Unlike Android's format, the flags and categories are left out and the extra keys are
        /// listed by name, where Android writes "(has extras)".
        /// </summary>
        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null) parts.Add("act=" + Action);
            if (Data != null) parts.Add("dat=" + Data);
            if (Type != null) parts.Add("typ=" + Type);
            if (Component != null) parts.Add("cmp=" + Component.ClassName);
            if (extras != null && extras.Keys.Count > 0) parts.Add("extras=" + string.Join(",", extras.Keys));
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }
}

// Stand-in for Mono.Android's Android.Views.LayoutInflater: builds a view for each element
// of a layout in the app's Resources/layout (type by the tag's simple name, id from
// android:id), creates the fragment a <fragment> element names, and builds the platform's
// own list and spinner rows.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Emulator;
using Android.Widget;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        private static readonly ConcurrentDictionary<string, Type> Types = new ConcurrentDictionary<string, Type>();

        private LayoutInflater(Context context) { Context = context; }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = PlatformLayout(resource) ?? Build(XDocument.Load(Device.Resources.FindFile("layout", resource)).Root, root);
            if (root == null || !attachToRoot) return view;
            root.AddView(view);
            return root;
        }

        private View PlatformLayout(int resource)
        {
            switch (resource)
            {
                case Android.Resource.Layout.SimpleSpinnerItem:
                case Android.Resource.Layout.SimpleSpinnerDropDownItem:
                    return new TextView(Context) { Id = Android.Resource.Id.Text1 };
                case Android.Resource.Layout.SimpleListItemMultipleChoice:
                    return new CheckedTextView(Context) { Id = Android.Resource.Id.Text1 };
                default:
                    return null;
            }
        }

        private View Build(XElement element, ViewGroup parent)
        {
            string Attr(string name) => (string)element.Attribute(AndroidNs + name);

            switch (element.Name.LocalName)
            {
                case "include":
                    var included = Build(XDocument.Load(Device.Resources.FindFile("layout", Device.Resources.IdFor((string)element.Attribute("layout")))).Root, parent);
                    if (Attr("id") != null) included.Id = Device.Resources.IdFor(Attr("id"));
                    return included;
                case "fragment":
                    return Device.InflateFragment(Context, Attr("name") ?? (string)element.Attribute("class"), Attr("id"), Attr("tag"), parent);
            }

            var view = Create(element.Name.LocalName, element.HasElements);
            if (Attr("id") != null) view.Id = Device.Resources.IdFor(Attr("id"));
            switch (Attr("visibility"))
            {
                case "gone": view.Visibility = ViewStates.Gone; break;
                case "invisible": view.Visibility = ViewStates.Invisible; break;
            }
            if (Attr("enabled") == "false") view.Enabled = false;
            view.LayoutGravity = Attr("layout_gravity");
            view.ApplyAttributes(name => Device.Resources.ResolveText(Attr(name)));

            if (view is ViewGroup group)
                foreach (var child in element.Elements().Where(e => e.Name.LocalName != "requestFocus"))
                    group.AddView(Build(child, group));
            return view;
        }

        // A tag names a platform view by its simple name or an app view by its full name.
        private View Create(string tag, bool hasChildren)
        {
            var type = Types.GetOrAdd(tag, t =>
            {
                var simple = t.Substring(t.LastIndexOf('.') + 1);
                var views = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                    .Where(x => typeof(View).IsAssignableFrom(x) && !x.IsAbstract).ToList();
                return views.FirstOrDefault(x => string.Equals(x.FullName, t, StringComparison.OrdinalIgnoreCase))
                    ?? views.FirstOrDefault(x => x.Assembly == typeof(View).Assembly && x.Name == simple)
                    ?? views.FirstOrDefault(x => x.Name == simple);
            }) ?? (hasChildren ? typeof(FrameLayout) : typeof(View));

            var withAttributes = type.GetConstructor(new[] { typeof(Context), typeof(Util.IAttributeSet) });
            return withAttributes != null
                ? (View)withAttributes.Invoke(new object[] { Context, null })
                : (View)Activator.CreateInstance(type, Context);
        }
    }
}

// Stand-in for Mono.Android's Android.Views.LayoutInflater: builds a view for each element
// of a layout in the app's Resources/layout (type by the tag's simple name, id from
// android:id), creates the fragment a <fragment> element names, and builds the platform's
// own list and spinner rows.
using System;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Emulator;
using Android.Widget;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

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

            if (element.Name.LocalName == "fragment")
                return Device.InflateFragment(Context, (string)element.Attribute("class"), parent);

            var view = Create(element.Name.LocalName);
            if (Attr("id") != null) view.Id = Device.Resources.IdFor(Attr("id"));
            view.LayoutGravity = Attr("layout_gravity");
            view.ApplyAttributes(name => Device.Resources.ResolveText(Attr(name)));

            if (view is ViewGroup group)
                foreach (var child in element.Elements())
                    group.AddView(Build(child, group));
            return view;
        }

        // A tag names a platform view by its simple name or its full name ("android.support.v4.view.ViewPager").
        private View Create(string tag)
        {
            var simple = tag.Substring(tag.LastIndexOf('.') + 1);
            var type = typeof(View).Assembly.GetTypes().First(t => typeof(View).IsAssignableFrom(t) && t.Name == simple);
            return (View)Activator.CreateInstance(type, Context);
        }
    }
}

// Stand-in for Mono.Android's options menu: IMenu/IMenuItem and the MenuInflater that reads
// the app's Resources/menu files.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Emulator;

namespace Android.Views
{
    public interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);

        IMenuItem FindItem(int id);

        IMenuItem GetItem(int index);

        int Size();
    }

    public interface IMenuItem
    {
        int ItemId { get; }

        string TitleFormatted { get; }

        bool IsVisible { get; }

        IMenuItem SetVisible(bool visible);
    }

    internal sealed class Menu : Java.Lang.Object, IMenu
    {
        internal readonly List<MenuItem> Items = new List<MenuItem>();

        /// <summary>
        /// groupId and order are dropped, so items stay in the order they were added; Android sorts
        /// them by order.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(itemId, title);
            Items.Add(item);
            return item;
        }

        public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);

        public IMenuItem GetItem(int index) => Items[index];

        public int Size() => Items.Count;
    }

    internal sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        public MenuItem(int itemId, string title)
        {
            ItemId = itemId;
            TitleFormatted = title;
        }

        public int ItemId { get; }

        public string TitleFormatted { get; }

        public bool IsVisible { get; private set; } = true;

        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
    }

    public class MenuInflater : Java.Lang.Object
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        public MenuInflater(Context context) { }

        public void Inflate(int menuRes, IMenu menu)
        {
            var root = XDocument.Load(Device.Resources.FindFile("menu", menuRes)).Root;
            // Items of nested submenus land in this menu too; Android puts them in a submenu.
            foreach (var e in root.Descendants().Where(e => e.Name.LocalName == "item"))
            {
                menu.Add(0, Device.Resources.IdFor((string)e.Attribute(AndroidNs + "id")), 0, Device.Resources.ResolveText((string)e.Attribute(AndroidNs + "title")));
            }
        }
    }
}

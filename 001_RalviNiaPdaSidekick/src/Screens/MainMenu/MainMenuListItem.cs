/*
 * Represents one main-menu row: it holds a heading, description, icon resource, optional count and
 * menu type index, and reports the item view type to the adapter. It fills its row through a view
 * holder kept in the view's Tag, inflating only when the list has no recycled view to reuse.
 */
using Android.Views;
using RalviNia.Pda.Sidekick.Adapters;
using RalviNia.Pda.Sidekick.Adapters.ViewHolders;

namespace RalviNia.Pda.Sidekick.Screens.MainMenu
{
    public class MainMenuListItem : IMainMenuListItem
    {
        private string Heading { get; set; }
        private string Description { get; set; }
        private int Icon { get; set; }
        /// <summary>
        /// A null count hides the count text in the row.
        /// </summary>
        private int? Count { get; set; }

        public int MenuTypeIndex { get; private set; }

        public MainMenuListItem(string heading, string description, int icon, int? count, int menuTypeIndex)
        {
            Heading = heading;
            Description = description;
            Icon = icon;
            Count = count;

            MenuTypeIndex = menuTypeIndex;
        }

        public int GetViewType()
        {
            return (int)MainMenuAdapter.MainMenuItemType.Item;
        }

        public View GetView(LayoutInflater inflater, View convertView)
        {
            var view = convertView;

            MainMenuItemViewHolder viewHolder;

            // A recycled view already carries its holder in Tag, so only new views are inflated.
            if (view == null)
            {
                view = inflater.Inflate(Resource.Layout.list_mainmenuitem, null);

                viewHolder = new MainMenuItemViewHolder(view);
                view.Tag = viewHolder;
            }
            else
            {
                viewHolder = (MainMenuItemViewHolder)view.Tag;
            }

            viewHolder.Heading.Text = Heading;
            viewHolder.Description.Text = Description;
            viewHolder.ImgMenuItem.SetImageResource(Icon);
            // A count of 5 shows "5"; a null count sets the text to "0" but hides it.
            viewHolder.FurtherInformation.Text = (Count ?? 0).ToString();
            viewHolder.FurtherInformation.Visibility = Count == null ? ViewStates.Gone : ViewStates.Visible;

            return view;
        }

        public string GetText()
        {
            return Heading;
        }
    }
}

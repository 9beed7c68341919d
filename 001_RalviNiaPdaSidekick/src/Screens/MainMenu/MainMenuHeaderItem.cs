/*
 * A heading row of the main menu list. It reports the header view type and fills a header layout
 * with its text, which GetText also returns.
 */
using Android.Views;
using Android.Widget;
using RalviNia.Pda.Sidekick.Adapters;

namespace RalviNia.Pda.Sidekick.Screens.MainMenu
{
    public class MainMenuHeaderItem : IMainMenuListItem
    {
        private string Heading { get; set; }

        public MainMenuHeaderItem(string heading)
        {
            Heading = heading;
        }

        public int GetViewType()
        {
            return (int)MainMenuAdapter.MainMenuItemType.Header;
        }

        public View GetView(LayoutInflater inflater, View convertView)
        {
            // A recycled view is reused without checks, so it must be a header row; otherwise a
            // new one is inflated.
            var view = convertView ?? inflater.Inflate(Resource.Layout.list_mainmenuheader, null);

            view.FindViewById<TextView>(Resource.Id.menu_header_heading).Text = Heading;

            return view;
        }

        public string GetText()
        {
            return Heading;
        }
    }
}

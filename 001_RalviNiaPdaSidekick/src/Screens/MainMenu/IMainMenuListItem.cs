/*
 * Contracts for main-menu list entries that supply their own view type, view and text, and for
 * refreshing a navigation drawer.
 */
using Android.Views;

namespace RalviNia.Pda.Sidekick.Screens.MainMenu
{
    public interface IMainMenuListItem
    {
        int GetViewType();
        View GetView(LayoutInflater inflater, View convertView);
        string GetText();
    }

    public interface INavigationDrawer
    {
        void UpdateNavigationDrawer();
    }
}

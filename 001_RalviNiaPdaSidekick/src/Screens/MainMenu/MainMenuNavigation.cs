/*
 * Main screen with a navigation drawer that swaps one content fragment per menu section. When no
 * user is logged in, it sends the user to the login screen and closes itself. The Intent can ask
 * for a starting section and for the drawer to open once. Both requests are cleared after being
 * read so that they are not applied again. The title is kept in FragmentTitle and re-applied when
 * the drawer opens or closes, and when the activity is restored.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using RalviNia.Pda.Sidekick.Adapters;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Screens.Fragments;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentActivity = Android.Support.V4.App.FragmentActivity;
using ActionBarDrawerToggle = Android.Support.V4.App.ActionBarDrawerToggle;
using DrawerLayout = Android.Support.V4.Widget.DrawerLayout;

namespace RalviNia.Pda.Sidekick.Screens.MainMenu
{
    [Activity(Label = "Sidekick")]
    public class MainMenuNavigation : FragmentActivity, INavigationDrawer
    {
        /// <summary>
        /// Built in UpdateNavigationDrawer; OnCreate and SetCurrentFragment rely on it being set
        /// before any position lookup.
        /// </summary>
        private MainMenuAdapter MenuAdapter { get; set; }

        private DrawerLayout Drawer { get; set; }
        private ListView NavigationList { get; set; }
        private ActionBarDrawerToggle DrawerToggle { get; set; }

        private string FragmentTitle { get; set; }
        /// <summary>
        /// Set from the Intent in OnCreate and acted on once in OnResume, because the drawer is
        /// opened there rather than during creation.
        /// </summary>
        private bool OpenDrawer { get; set; }

        private int UserId
        {
            get
            {
                // Read from preferences on each access; 0 means no user is logged in.
                return PreferenceManager.GetLoggedInUserId(this);
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Returns before the layout is set, so no other setup runs for a logged-out user.
            if (UserId == 0)
            {
                StartActivity(IntentFactory.LoginScreen(this));
                Finish();
                return;
            }

            SetContentView(Resource.Layout.MainMenuNavigation);

            Drawer = FindViewById<DrawerLayout>(Resource.Id.main_menu_nav_drawer_layout);
            NavigationList = FindViewById<ListView>(Resource.Id.main_menu_nav_drawer_list_view);

            // Must run before SetCurrentFragment below, which looks up positions in MenuAdapter.
            UpdateNavigationDrawer();

            DrawerToggle = new ActionBarDrawerToggle(this, Drawer, Resource.Drawable.ic_drawer, Resource.String.drawer_open, Resource.String.drawer_close);
            Drawer.SetDrawerListener(DrawerToggle);

            Drawer.DrawerOpened += DrawerDrawerOpened;
            Drawer.DrawerClosed += DrawerDrawerClosed;
            NavigationList.ItemClick += NavigationListOnItemClick;

            ActionBar.SetDisplayHomeAsUpEnabled(true);
            ActionBar.SetHomeButtonEnabled(true);

            Drawer.SetDrawerShadow(Resource.Drawable.drawershadow, (int)GravityFlags.Start);

            OpenDrawer = Intent.GetBooleanExtra("OpenDrawer", false);
            if (OpenDrawer)
            {
                // Written back as false so a later OnCreate with the same Intent, such as after
                // rotation, does not open the drawer again.
                Intent.PutExtra("OpenDrawer", false);
            }

            // Defaults to DefaultLandingSection; the value is cast to MainMenuSection and mapped
            // to a list position in the adapter.
            var drawerindex = Intent.GetIntExtra("NavigationDrawerIndex", (int)MainMenuAdapter.DefaultLandingSection);
            if (Intent.HasExtra("NavigationDrawerIndex"))
            {
                // Removed before SetCurrentFragment copies Intent.Extras into the fragment's
                // Arguments, so the fragment does not receive it.
                Intent.RemoveExtra("NavigationDrawerIndex");
            }

            // After recreation the fragment manager has already restored the content fragment, so
            // a new one is created only on a first start.
            if (SupportFragmentManager.FindFragmentById(Resource.Id.main_menu_content_frame) == null)
            {
                SetCurrentFragment(MenuAdapter.GetPositionByType((MainMenuAdapter.MainMenuSection)drawerindex));
            }
        }

        protected override void OnResume()
        {
            if (OpenDrawer)
            {
                // Opened here rather than in OnCreate, and the flag is cleared so that later
                // resumes leave the drawer alone.
                Drawer.OpenDrawer(NavigationList);
                OpenDrawer = false;
            }

            base.OnResume();
        }

        private void NavigationListOnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var itemType = MenuAdapter.GetItemViewType(e.Position);
            // Header rows are labels only, so clicks on them are ignored.
            if (itemType == (int)MainMenuAdapter.MainMenuItemType.Header)
            {
                return;
            }

            var listItem = (MainMenuListItem)MenuAdapter[e.Position];

            if (listItem.MenuTypeIndex == (int)MainMenuAdapter.MainMenuSection.Logout)
            {
                // Logout runs only when the user confirms the yes/no prompt; the current fragment
                // stays as it is either way.
                DialogManager.DisplayYesNoAlert(this, Resources.GetString(Resource.String.are_you_sure), Resources.GetString(Resource.String.lbl_confirm_logout), (ds, de) =>
                    {
                        Logout();
                    });
            }
            else
            {
                SetCurrentFragment(e.Position);
            }
        }

        private void Logout()
        {
            UserManagement.Logout(this);
            Finish();
        }

        private void SetCurrentFragment(int position)
        {
            // Each section maps to one fragment and one action-bar icon; any other section, Logout
            // included, reaches the default branch and throws.
            var listItem = (MainMenuListItem)MenuAdapter[position];

            Fragment fragment;

            switch (listItem.MenuTypeIndex)
            {
                case (int)MainMenuAdapter.MainMenuSection.JobList:
                    fragment = new MainMenuJobList();
                    ActionBar.SetIcon(Resource.Drawable.job_icon);
                    break;
		        case (int)MainMenuAdapter.MainMenuSection.TimeAllocation:
                    fragment = new MainMenuTimeAllocation();
                    ActionBar.SetIcon(Resource.Drawable.timeAllocation_icon);
                    break;
		        case (int)MainMenuAdapter.MainMenuSection.StockManagement:
                    fragment = new MainMenuStockManagement();
                    ActionBar.SetIcon(Resource.Drawable.stockManagement_icon);
                    break;
		        case (int)MainMenuAdapter.MainMenuSection.Support:
                    fragment = new MainMenuSupport();
                    ActionBar.SetIcon(Resource.Drawable.icon);
                    break;
                case (int)MainMenuAdapter.MainMenuSection.MyProfile:
                    fragment = new MainMenuMyProfile();
                    ActionBar.SetIcon(Resource.Drawable.myProfile_icon);
                    break;
                case (int)MainMenuAdapter.MainMenuSection.Notification:
                    fragment = new MainMenuNotifications();
                    ActionBar.SetIcon(Resource.Drawable.notifications_icon);
                    break;
                default:
                    throw new ApplicationException("Unknown fragment");
            }

            // The activity's remaining extras become the fragment's Arguments, minus the
            // navigation index removed in OnCreate.
            fragment.Arguments = Intent.Extras;

            SupportFragmentManager.BeginTransaction()
                .Replace(Resource.Id.main_menu_content_frame, fragment)
                .Commit();

            // Closing the drawer also raises DrawerClosed, which applies FragmentTitle again.
            SetTitle(listItem.GetText());
            Drawer.CloseDrawer(NavigationList);
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            // Runs after restore so the drawer icon matches whether the drawer is open.
            DrawerToggle.SyncState();
        }

        public override void OnBackPressed()
        {
            // The prompt reuses the logout confirmation text, but confirming runs only the default
            // back handling; UserManagement.Logout is not called here.
            DialogManager.DisplayYesNoAlert(this, Resources.GetString(Resource.String.are_you_sure), Resources.GetString(Resource.String.lbl_confirm_logout), (sender, args) =>
                {
                    base.OnBackPressed();
                });
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            // Passed on to the toggle so the drawer icon can adjust to the new configuration.
            DrawerToggle.OnConfigurationChanged(newConfig);
        }

        private void DrawerDrawerClosed(object sender, DrawerLayout.DrawerClosedEventArgs e)
        {
            DrawerToggle.OnDrawerClosed(NavigationList);
            // Both drawer events only re-apply the section title and rebuild the options menu.
            SetTitle(FragmentTitle);
            InvalidateOptionsMenu();
        }

        private void DrawerDrawerOpened(object sender, DrawerLayout.DrawerOpenedEventArgs e)
        {
            DrawerToggle.OnDrawerOpened(NavigationList);
            SetTitle(FragmentTitle);
            InvalidateOptionsMenu();
        }

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            // Taps on the home button are handled by the toggle, which opens or closes the drawer.
            if (DrawerToggle.OnOptionsItemSelected(item))
            {
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // Saved so that OnRestoreInstanceState can show the title again after recreation.
            outState.PutString("FragmentTitle", FragmentTitle);
            base.OnSaveInstanceState(outState);
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            SetTitle(savedInstanceState.GetString("FragmentTitle"));
        }

        /// <summary>
        ///     Sets a title in the actionbar and the local member for keeping track
        /// </summary>
        /// <param name="title"></param>
        private void SetTitle(string title)
        {
            // The action bar, the activity Title and FragmentTitle are all set, so the drawer
            // handlers and saved state always hold the same text.
            ActionBar.Title = title;
            Title = title;
            FragmentTitle = title;
        }

        public void UpdateNavigationDrawer()
        {
            // A new adapter is built for the current user, so the menu reflects any change to that
            // user's sections.
            MenuAdapter = new MainMenuAdapter(this, PreferenceManager.GetLoggedInUserId(this));
            NavigationList.Adapter = MenuAdapter;
        }
    }
}

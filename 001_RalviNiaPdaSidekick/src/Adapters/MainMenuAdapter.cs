/*
 * Supplies an Android list with the main menu, a fixed run of header rows and section rows built
 * once in the constructor. The build reads the user's job count, unread notification count and
 * per-user configuration flags, and the flags decide whether the time, stock and profile rows
 * appear. Each row builds its own view, so the adapter only forwards view and view-type requests
 * to the stored item. Sections are passed to rows as MainMenuSection values cast to int, and
 * GetPositionByType turns a section back into a list position, falling back to the job list when
 * that section was left out.
 */
namespace RalviNia.Pda.Sidekick.Adapters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Android.App;
    using Android.Views;
    using Android.Widget;

    using Core.BL;

    using RalviNia.Pda.Sidekick.Screens.MainMenu;

    /// <summary>
    /// The list is filled only in the constructor and no method changes it afterwards, so the
    /// counts shown beside rows are read once; a new adapter is needed to show fresh counts.
    /// </summary>
    public class MainMenuAdapter : BaseAdapter<IMainMenuListItem>
    {
        #region Static Fields

        private const string JobManagement = "Job Management";

        private const string Notification = "Notifications";

        private const string TimeAllocation = "Time Allocation";

        private const string StockManagement = "Stock Management";

        private const string Support = "Support";

        private const string Profile = "My Profile";

        private const string LogOut = "Log Out";

        #endregion

        #region Public Enums

        /// <summary>
        /// Row kinds. Their count sets ViewTypeCount, and GetPositionByType searches only rows of
        /// the Item kind.
        /// </summary>
        public enum MainMenuItemType
        {
            Header, 

            Item, 
        }

        /// <summary>
        /// Members take the values 0 (JobList) to 6 (Logout) in declaration order. Rows receive
        /// them as ints, so reordering the members changes the numbers that rows and callers
        /// compare.
        /// </summary>
        public enum MainMenuSection
        {
            JobList, 

            Notification, 

            TimeAllocation, 

            StockManagement, 

            Support, 

            MyProfile, 

            Logout, 
        }

        #endregion

        #region Properties

        private Activity Context { get; set; }

        /// <summary>
        /// JobList is added unconditionally in the constructor, so the fallback in
        /// GetPositionByType always finds a match for this section.
        /// </summary>
        public static MainMenuSection DefaultLandingSection
        {
            get
            {
                return MainMenuSection.JobList;
            }
        }

        private List<IMainMenuListItem> UnderlyingList { get; set; }

        public override int Count
        {
            get
            {
                return UnderlyingList.Count;
            }
        }

        public override IMainMenuListItem this[int position]
        {
            get
            {
                return UnderlyingList[position];
            }
        }

        public override int ViewTypeCount
        {
            get
            {
                // Counts the enum members, which gives 2 here. Android needs every value from
                // GetItemViewType to be below this count, so a new row kind has to be added to the
                // enum.
                return Enum.GetValues(typeof(MainMenuItemType)).Cast<MainMenuItemType>().Count();
            }
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// The order is fixed: the Sections header, Job Management, Notifications, then Time
        /// Allocation and Stock Management, Support, the Account header, My Profile and Log Out.
        /// Time Allocation, Stock Management and My Profile appear only when their configuration
        /// value is exactly 1. With none of the three optional rows the list has 6 entries and
        /// Support sits at position 3; with all three it has 9 and Support sits at 5.
        /// </summary>
        public MainMenuAdapter(Activity context, int userId)
        {
            Context = context;
            UnderlyingList = new List<IMainMenuListItem>();
            UnderlyingList.Add(new MainMenuHeaderItem("Sections"));
            // Only this row and Notifications pass a count from the business layer as the fourth
            // argument; every other row passes null. The last argument is the section as an int,
            // which GetPositionByType later matches through MenuTypeIndex.
            UnderlyingList.Add(
                new MainMenuListItem(
                    JobManagement, 
                    "Sync, view and complete jobs", 
                    Resource.Drawable.ic_work_grey_400_48dp, 
                    JobBL.GetJobCountByUserId(userId), 
                    (int)MainMenuSection.JobList));
            UnderlyingList.Add(
                new MainMenuListItem(
                    Notification, 
                    "View current and past notifications", 
                    Resource.Drawable.ic_assignment_grey_400_48dp, 
                    UserBL.GetUnreadNotificationCountByUserId(userId), 
                    (int)MainMenuSection.Notification));
            // Any configuration value other than 1 leaves the row out, which shifts every later
            // position down by one.
            if (UserBL.GetUserConfigurationValue(UserBL.UserPdaConfigurationTypes.TimeManagementMenu, userId) == 1)
            {
                UnderlyingList.Add(
                    new MainMenuListItem(
                        TimeAllocation, 
                        "Clock in, out and assign time", 
                        Resource.Drawable.ic_alarm_add_grey_400_48dp, 
                        null, 
                        (int)MainMenuSection.TimeAllocation));
            }

            if (UserBL.GetUserConfigurationValue(UserBL.UserPdaConfigurationTypes.StockManagementMenu, userId) == 1)
            {
                UnderlyingList.Add(
                    new MainMenuListItem(
                        StockManagement, 
                        "Accept deliveries, return stock and check stock quantities", 
                        Resource.Drawable.ic_shopping_cart_grey_400_48dp, 
                        null, 
                        (int)MainMenuSection.StockManagement));
            }

            UnderlyingList.Add(
                new MainMenuListItem(
                    Support, 
                    "Help centre for Sidekick", 
                    Resource.Drawable.ic_info_outline_grey_400_48dp, 
                    null, 
                    (int)MainMenuSection.Support));

            // Account
            UnderlyingList.Add(new MainMenuHeaderItem("Account"));
            if (UserBL.GetUserConfigurationValue(UserBL.UserPdaConfigurationTypes.ProfileManagementMenu, userId) == 1)
            {
                UnderlyingList.Add(
                    new MainMenuListItem(
                        Profile, 
                        "Manage your contact information and core account details", 
                        Resource.Drawable.ic_account_box_grey_400_48dp, 
                        null, 
                        (int)MainMenuSection.MyProfile));
            }

            UnderlyingList.Add(
                new MainMenuListItem(
                    LogOut, 
                    "Sign out of the application", 
                    Resource.Drawable.ic_input_grey_400_48dp, 
                    null, 
                    (int)MainMenuSection.Logout));
        }

        #endregion

        #region Public Methods and Operators

        public override long GetItemId(int position)
        {
            // The id comes from the item's hash code, not from its position or its section.
            return UnderlyingList[position].GetHashCode();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Rows inflate their own views from the activity's inflater; the parent view group is
            // not passed on to them.
            return UnderlyingList[position].GetView(Context.LayoutInflater, convertView);
        }

        public override int GetItemViewType(int position)
        {
            // Delegated to the row, so headers and items are reported as separate view types for
            // recycling.
            return UnderlyingList[position].GetViewType();
        }

        public int GetPositionByType(MainMenuSection type)
        {
            // Indexes are captured before filtering, so they refer to positions in the full list
            // with headers included. The view-type filter runs before the cast, so header rows are
            // never cast to MainMenuListItem.
            var possiblePositions =
                UnderlyingList.Select((mi, i) => new { Index = i, MenuItem = mi })
                    .Where(mi => mi.MenuItem.GetViewType() == (int)MainMenuItemType.Item)
                    .Where(mi => ((MainMenuListItem)mi.MenuItem).MenuTypeIndex == (int)type)
                    .Select(mi => mi.Index)
                    .ToList();

            // If there is no match, revert to the default
            if (!possiblePositions.Any())
            {
                // Falls back to the job list, which is always present, so this recursion ends
                // after one extra call.
                return GetPositionByType(DefaultLandingSection);
            }

            // Single throws if two rows carry the same section, but the constructor adds each
            // section at most once.
            return possiblePositions.Single();
        }

        #endregion
    }
}

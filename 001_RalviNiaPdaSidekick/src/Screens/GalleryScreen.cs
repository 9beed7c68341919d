/*
 * Shows the photos of a job or a task in a ViewPager, with a "current / total" counter and an
 * empty-state message. OnCreate only picks the mode and the owner id from the Intent. OnResume
 * subscribes to page scrolls and calls RefreshPager, which fills the adapter and also resets the
 * counter and the menu. Deleting a photo or editing its comment goes through the task business
 * layer using the current page's item id, then records which page to show and refreshes. The mode,
 * owner id, page and question id are saved across recreation so the refresh in OnResume uses the
 * restored values.
 */
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using RalviNia.Pda.Sidekick.Adapters;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.Constants;
using RalviNia.Pda.Sidekick.Core.BL;
using System;
using Android.App;

namespace RalviNia.Pda.Sidekick.Screens
{
    #region Activity - GalleryScreen

    [Activity(Label = "Gallery", Icon = "@drawable/TaskTypePhotos")]
    public class GalleryScreen : FragmentActivity
    {
        #region Screen Variables

        private GallaryAdapter Adapter { get; set; }
        private ViewPager Pager { get; set; }
        private TextView ImageCount { get; set; }
        private TextView EmptyMessage { get; set; }
        private GallaryAdapter.Mode GalleryMode { get; set; }
        private int AssociatedId { get; set; }
        private int CurrentItemIndex { get; set; }
        private bool CanEdit { get; set; }
        private int QuestionId { get; set; }

        #endregion

        #region Event Handlers

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Gallery);

            var selectedTaskId = Intent.GetIntExtra(IntentKeys.SelectedTaskId, 0);
            var selectedJobId = Intent.GetIntExtra(IntentKeys.SelectedJobId, 0);
            QuestionId = Intent.GetIntExtra(IntentKeys.QuestionId, 0);
            CanEdit = Intent.GetBooleanExtra(IntentKeys.CanEdit, false);

            // A task id of zero means the gallery is for the job. For example, task 0 with job 42
            // gives Job mode with AssociatedId 42, while task 7 gives Task mode with AssociatedId
            // 7.
            GalleryMode = (selectedTaskId == 0) ? GallaryAdapter.Mode.Job : GallaryAdapter.Mode.Task;
            AssociatedId = GalleryMode == GallaryAdapter.Mode.Task ? selectedTaskId : selectedJobId;

            Pager = FindViewById<ViewPager>(Resource.Id.pager);
            Adapter = new GallaryAdapter(SupportFragmentManager);
            ImageCount = FindViewById<TextView>(Resource.Id.txtImageCount);
            EmptyMessage = FindViewById<TextView>(Android.Resource.Id.Empty);

            // Keeps two pages on each side of the current one alive, so nearby images are not
            // rebuilt on every swipe.
            Pager.OffscreenPageLimit = 2;
            Title = GalleryMode == GallaryAdapter.Mode.Job ? Resources.GetString(Resource.String.jobPhotos) : Resources.GetString(Resource.String.taskPhotos);

            // Add back button to actionbar
            ActionBar.SetDisplayHomeAsUpEnabled(true);
        }


        /// <summary>
        /// Fires while the user swipes, so the counter follows the page under the finger. It is
        /// only attached between OnResume and OnPause.
        /// </summary>
        private void PagerOnPageScrolled(object sender, ViewPager.PageScrolledEventArgs e)
        {
            SetImageIndicator();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }
            else
            {
                return base.OnOptionsItemSelected(item);
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            base.OnCreateOptionsMenu(menu);

            // Extend menu
            MenuInflater.Inflate(Resource.Menu.delete_add_menu, menu);

            var deleteMenuItem = menu.FindItem(Resource.Id.menu_delete);
            var addMenuItem = menu.FindItem(Resource.Id.menu_add);

            // Delete and add are shown only when there is at least one photo and the Intent
            // allowed editing. RefreshPager calls InvalidateOptionsMenu so this runs again after
            // the photo count changes.
            var isPopulated = Adapter.Count > 0 && CanEdit;
            deleteMenuItem.SetVisible(isPopulated);
            addMenuItem.SetVisible(isPopulated);

            return true;
        }

        public override bool OnMenuItemSelected(int featureId, IMenuItem item)
        {
            switch (item.ItemId)
            {
                case (Resource.Id.menu_delete):
                    DialogManager.DisplayYesNoAlert(this, Resources.GetString(Resource.String.deletePhoto), Resources.GetString(Resource.String.deletePhotoConfirm), DeletePhoto);
                    break;

                // The add item does not add a photo. It opens the ImageComments dialog, and its
                // save button edits the comment of the photo currently shown.
                case (Resource.Id.menu_add):
                    var dialogView = LayoutInflater.Inflate(Resource.Layout.ImageComments, null);
                    DialogManager.DisplayTwoButtonAlert(this, Resources.GetString(Resource.String.commentDialogTitle), "", OnEditPhotoTag_Click,
                        null, dialogView, Resources.GetString(Resource.String.saveMenu), Resources.GetString(Resource.String.cancel));
                    break;
            }

            return base.OnMenuItemSelected(featureId, item);
        }

        private void OnEditPhotoTag_Click(object sender, DialogClickEventArgs dialogClickEventArgs)
        {
            // The handler works on the dialog passed as sender and reads the comment box from that
            // dialog's content.
            var dialog = (Dialog)sender;
            var photoCommentsText = dialog.FindViewById<TextView>(Resource.Id.txtComments);
            // The adapter's item id for the current page is used as the task file id whose
            // comments are updated.
            if (TaskBL.UpdateTaskFileComments((int)Adapter.GetItemId(Pager.CurrentItem), photoCommentsText.Text))
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.formSaved), ToastLength.Short).Show();
                dialog.Dismiss();
                // Keeps the user on the same photo after the refresh reloads the adapter.
                CurrentItemIndex = Pager.CurrentItem;
                RefreshPager();
            }
            else
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.genericError), ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Deletes the task file for the current page, first turning a zero QuestionId into null.
        /// </summary>
        private void DeletePhoto(object sender, DialogClickEventArgs dialogClickEventArgs)
        {
            var questionId = QuestionId != 0 ? QuestionId : (int?)null;

            if (!TaskBL.DeleteTaskFileById((int)Adapter.GetItemId(Pager.CurrentItem), questionId))
            {
                DialogManager.DisplayNeutralAlert(this, Resources.GetString(Resource.String.genericError), Resources.GetString(Resource.String.faultRecord));
            }
            else
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.formSaved), ToastLength.Short).Show();

                // We want to display the image _prior_ to the one just deleted
                CurrentItemIndex = Math.Max(Pager.CurrentItem - 1, 0);
                RefreshPager();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The adapter is detached before Populate and attached again afterwards, so the pager
        /// reads the new count and pages fresh. The page is then set without animation, and the
        /// counter and menu are brought up to date.
        /// </summary>
        private void RefreshPager()
        {
            Pager.Adapter = null;
            Adapter.Populate(GalleryMode, AssociatedId, 0); // zero is all questions
            Pager.Adapter = Adapter;
            Pager.SetCurrentItem(CurrentItemIndex, false);
            SetImageIndicator();
            InvalidateOptionsMenu();
        }

        #endregion

        #region Fragment Life Cycle

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // The mode is stored as an int and cast back to GallaryAdapter.Mode on restore.
            outState.PutInt("GalleryMode", (int)GalleryMode);
            outState.PutInt("AssociatedId", AssociatedId);
            outState.PutInt("CurrentPage", Pager.CurrentItem);
            outState.PutInt("QuestionId", QuestionId);
        }

        /// <summary>
        /// Android calls this after OnStart and before OnResume. The values restored here replace
        /// those taken from the Intent, and the restored page is what RefreshPager opens.
        /// </summary>
        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);

            GalleryMode = (GallaryAdapter.Mode)savedInstanceState.GetInt("GalleryMode");
            AssociatedId = savedInstanceState.GetInt("AssociatedId");
            CurrentItemIndex = savedInstanceState.GetInt("CurrentPage");
            QuestionId = savedInstanceState.GetInt("QuestionId");
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Subscribing here and unsubscribing in OnPause keeps a single handler attached,
            // however many times the screen resumes.
            Pager.PageScrolled += PagerOnPageScrolled;

            RefreshPager();
        }

        protected override void OnPause()
        {
            base.OnPause();

            Pager.PageScrolled -= PagerOnPageScrolled;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // After the first disposal Adapter is null, so a later call does nothing.
            if (Adapter == null)
            {
                return;
            }

            Adapter.Dispose();
            Adapter = null;
        }

        #endregion

        #region Misc Methods

        private void SetImageIndicator()
        {
            // With no photos, only the empty message is shown and the counter text is "0 / 0".
            // With 5 photos on index 2 it reads "3 / 5".
            EmptyMessage.Visibility = Adapter.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            Pager.Visibility = Adapter.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
            ImageCount.Visibility = Adapter.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
            ImageCount.Text = string.Format("{0} / {1}", Adapter.Count == 0 ? 0 : Pager.CurrentItem + 1, Adapter.Count);
        }

        #endregion

    }

    #endregion
}

/*
 * Lets the user launch a camera activity, check the returned picture, rotate its preview, add a
 * comment and store it against the task chosen by the hosting activity. A small State value
 * (NoAction, PhotoTaken, PhotoSaved) decides which views are shown and whether the rotate menu
 * items appear, and SetDisplayControls records it and refreshes the menu. PhotoFilePath holds the
 * picture that has been taken but not saved, and a non-empty value makes New and Done ask before
 * deleting it. The path, comment text, state and rotation survive recreation through the
 * instance-state bundle. The preview bitmap is loaded from a global layout callback so the
 * ImageView already has a real size.
 */
namespace RalviNia.Pda.Sidekick.Screens.Fragments
{
    #region Using

    using Android.App;
    using Android.Content;
    using Android.Graphics;
    using Android.OS;
    using Android.Support.V4.App;
    using Android.Views;
    using Android.Widget;
    using RalviNia.Pda.Sidekick.Common; 
    using Core.BL; 
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using Common.TransferObjects;

    #endregion

    /// <summary>
    /// Provides facilities for photo image capture
    /// </summary>
    public class CapturePhotos : Android.Support.V4.App.Fragment, ViewTreeObserver.IOnGlobalLayoutListener
    {
        #region Properties

        /// <summary>
        /// Path of the taken but unsaved picture; null or empty means nothing is pending. The Save,
        /// New and Done handlers and OnGlobalLayout test this value rather than ActivityState.
        /// </summary>
        private string PhotoFilePath { get; set; }
        /// <summary>
        /// Loaded from the selected task the first time a picture is checked or saved. Its
        /// PhotoWidth and PhotoHeight are both the minimum accepted size and the size passed to the
        /// resize and save calls.
        /// </summary>
        private ProjectDTO Project { get; set; }
        /// <summary>
        /// Persisted as an int in OnSaveInstanceState and cast back in OnCreateView, so the order
        /// of the State members decides how saved bundles are read.
        /// </summary>
        private State ActivityState { get; set; }
        private int SelectedTaskId { get; set; }
        /// <summary>
        /// Optional question id read from the host in SortUi and passed unchanged into the save
        /// request.
        /// </summary>
        private int? QuestionId { get; set; }
        /// <summary>
        /// Total preview rotation sent with the save request; TakePhoto resets it to 0 and
        /// RotatePreview wraps it back to 0 at plus or minus 360.
        /// </summary>
        private int PhotoRotation { get; set; }

        private TextView TaskInstructions { get; set; }
        private ImageView ImagePreview { get; set; }
        private EditText TagText { get; set; }
        private Button DoneButton { get; set; }
        private Button SaveButton { get; set; }
        private Button NewButton { get; set; }

        /// <summary>
        /// Set by an as-cast in OnAttach, so it is null unless the host activity implements
        /// ICapturePhotos; SortUi and btnDone_Click call it without a null check.
        /// </summary>
        private ICapturePhotos ParentActivity { get; set; }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The override of On Create
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Without this flag OnCreateOptionsMenu is not called for this fragment, and the
            // rotate items never appear.
            HasOptionsMenu = true;
        }

        /// <summary>
        /// Creates the options menu.
        /// </summary>
        /// <param name="menu">A reference to the menu.</param>
        /// <param name="inflater">A reference to a <see cref="MenuInflater"/></param>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.liveroute_sidekick, menu);
            var menuItemRight = menu.FindItem(Resource.Id.menu_rotate_right);
            var menuItemLeft = menu.FindItem(Resource.Id.menu_rotate_left);

            // The rotate items show only while a picture is under review. SetDisplayControls and
            // OnResume invalidate the menu so this check runs again after each state change.
            menuItemLeft.SetVisible(ActivityState == State.PhotoTaken);
            menuItemRight.SetVisible(ActivityState == State.PhotoTaken);
        }

        /// <summary>
        /// Handles the selection of menu items from the options menu.
        /// Handles the actions for rotating the photo preview.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_rotate_left:
                    RotatePreview(ImagingManager.RotationDirection.Left);
                    break;
                case Resource.Id.menu_rotate_right:
                    RotatePreview(ImagingManager.RotationDirection.Right);
                    break;
            }
            // Returns true for every item, including ids not handled above, so all selections are
            // reported as consumed.
            return true;
        }


        /// <summary>
        /// Handles the 'save' action
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void btnSavePhoto_Click(object sender, EventArgs e)
        {
            // Saving with nothing pending only shows an error dialog.
            if (string.IsNullOrEmpty(PhotoFilePath))
            {
                DialogManager.DisplayNeutralAlert(Activity, Resources.GetString(Resource.String.error),
                    Resources.GetString(Resource.String.msgErrNoPhotoToSave));
                return;
            }

            // The indeterminate progress dialog and the disabled Save button stay in place until
            // the continuation's finally block runs, which blocks a second save while one is in
            // progress.
            var progressBar = ProgressDialog.Show(Activity, "", Resources.GetString(Resource.String.savingphoto), true);
            SaveButton.Enabled = false;

            // Save the photo to the database
            SavePhoto().ContinueWith(t =>
            {
                // The continuation runs on the scheduler captured from the UI thread, so it may
                // touch views. SavePhoto catches its own exceptions and returns false, so t.Result
                // reports failure as false rather than throwing.
                try
                {
                    if (t.Result)
                    {
                        TaskInstructions.Text = Resources.GetString(Resource.String.msgTakePhoto);
                        // Clearing the path means the New and Done buttons will no longer ask to
                        // discard the saved picture.
                        PhotoFilePath = string.Empty;
                        SetDisplayControls(State.PhotoSaved);
                    }
                    else
                    {
                        Toast.MakeText(Activity, Resources.GetString(Resource.String.error), ToastLength.Short).Show();
                    }
                }
                finally
                {
                    // Runs on success and on failure, so the dialog always closes and Save is
                    // enabled again.
                    if (progressBar != null)
                        progressBar.Dismiss();
                    SaveButton.Enabled = true;
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Save the photo locally.
        /// Resize it and then save it to the database
        /// </summary>
        /// <returns></returns>
        private async Task<bool> SavePhoto()
        {
            try
            {
                // Fills in Project if PhotoTaken has not already loaded it.
                if (Project == null)
                {
                    Project = ProjectBL.FindByTaskId(SelectedTaskId);
                }

                // The request object is built inside the Task.Run lambda, so TagText.Text and the
                // other values are read on the worker thread when it runs. The request carries the
                // project's photo size, the comment, the total rotation, the optional question id
                // and DeleteAfterSave.
                var savePhotoResult = await Task.Run(() => ImagingManager.SavePhoto(new SavePhotoRequest(
                    taskId: SelectedTaskId,
                    filePath: PhotoFilePath,
                    width: Project.PhotoWidth,
                    height: Project.PhotoHeight,
                    fileType: TaskBL.TaskFileType.Image)
                {
                    EngineerComments = TagText.Text,
                    CreationType = TaskBL.TaskFileCreationType.Engineer,
                    DeleteAfterSave = true,
                    PhotoRotation = PhotoRotation,
                    QuestionId = QuestionId
                }));

                // After a successful save, the local file is removed if it still exists.
                if (savePhotoResult && File.Exists(PhotoFilePath))
                {
                    File.Delete(PhotoFilePath);
                }
                return savePhotoResult;
            }
            catch (Exception ex)
            {
                // Any exception is logged and turned into a false result.
                Logging.SaveException(ex);
                return false;
            }
        }

        /// <summary>
        /// Launch the device photo manager to capture a photo and return it in the AvtivityResult event
        /// If there is a photo not saved, instructs the engineer,
        /// to confirm the deletion of the unsaved photo 
        /// </summary>
        /// <param name="sender">Object issuing the event</param>
        /// <param name="e">Event arguments</param>
        private void btnNewPhoto_Click(object sender, EventArgs e)
        {
            // If a picture is pending, a confirmation is shown. The file is deleted and the camera
            // launched only from the Yes callback; otherwise nothing changes.
            if (!string.IsNullOrEmpty(PhotoFilePath))
            {
                DialogManager.DisplayYesNoAlert(Activity, Resources.GetString(Resource.String.confirm),
                    Resources.GetString(Resource.String.msgPhotoNoSaveDelete),
                    (o, args) => { File.Delete(PhotoFilePath); PhotoFilePath = string.Empty; TakePhoto(); });
                return;
            }
            TakePhoto();
        }

        /// <summary>
        /// Receive the result of the photo activity and call the OnResult.
        /// </summary>
        /// <param name="requestCode">A code used to identify which call the result is coming from</param>
        /// <param name="resultCode">Code to let us know what the result is.</param>
        /// <param name="data">Pass back any object data from the activity.</param>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            try
            {
                // A cancelled camera returns the screen to NoAction. requestCode is not checked,
                // so any non-cancelled result reaching this fragment is treated as a picture.
                if (resultCode == (int)Result.Canceled)
                {
                    ActivityState = State.NoAction; // The user cancelled the photo activity without taking a photo.
                    return;
                }
                // The picture location is read as a Uri from the "path" extra, and only its Path
                // part is passed on.
                var result = (Android.Net.Uri)  data.GetParcelableExtra("path");
                PhotoTaken(result.Path);
            }
            catch (Exception ex)
            {
                // Any failure while reading the result is logged and reported with a short toast;
                // the state is left as it was.
                Logging.SaveException(ex);
                Toast.MakeText(Activity, Resources.GetString(Resource.String.error), ToastLength.Short).Show();
            }

        }

        /// <summary>
        /// Take the photo and save it.
        /// Resize it and display it
        /// </summary>
        /// <param name="result">Path to the photo</param>
        private void PhotoTaken(string result)
        {
            // An empty path leaves no picture pending and sets the state to NoAction.
            if (string.IsNullOrEmpty(result))
            {
                ActivityState = State.NoAction;
                return;
            }

            if (Project == null)
            {
                Project = ProjectBL.FindByTaskId(SelectedTaskId);
            }
            int width;
            int height;

            ImagingManager.BitmapDimensions(result, out width, out height);
            // Either dimension being short rejects the picture. For example, if the project asks
            // for 1024 by 768 and the camera returns 1024 by 600, the height check fails, an error
            // is shown, and the file is deleted.
            if (height < Project.PhotoHeight || width < Project.PhotoWidth)
            {
                // The alert is posted through RunOnUiThread, while the file delete and state
                // change below run on the current thread.
                Activity.RunOnUiThread(() =>
                {
                    DialogManager.DisplayNeutralAlert(Activity, Resources.GetString(Resource.String.error),
                        Resources.GetString(Resource.String.msgErrPhotoTooSmall));
                });
                // If photo is small, delete the photo
                if (File.Exists(result))
                {
                    File.Delete(result);
                }
                ActivityState = State.NoAction;
                return;
            }

            // The path is recorded before resizing. If the resize reports failure, only a toast is
            // shown, so the path stays set and the state is unchanged.
            PhotoFilePath = result;

            // The picture file at PhotoFilePath is resized to the project's photo size.
            if (!ImagingManager.ResizePhoto(PhotoFilePath, Project.PhotoWidth, Project.PhotoHeight, false))
            {
                Toast.MakeText(Activity, Resources.GetString(Resource.String.msgErrPhotoProcess), ToastLength.Short).Show();
                return;
            }

            ImagingManager.BitmapDimensions(result, out width, out height);
            TagText.Text = string.Empty;
            // Entering PhotoTaken shows the preview and comment box and clears the instruction
            // text from view. The bitmap itself is loaded by OnGlobalLayout once the listener
            // below fires.
            SetDisplayControls(State.PhotoTaken);
            ImagePreview.ViewTreeObserver.AddOnGlobalLayoutListener(this);

        }


        /// <summary>
        /// Handle 'Done' event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDone_Click(object sender, EventArgs e)
        {
            // Follows the same confirm-then-discard pattern as New, but calls the host's OnFinish
            // instead of opening the camera.
            if (!string.IsNullOrEmpty(PhotoFilePath))
            {
                DialogManager.DisplayYesNoAlert(Activity, Resources.GetString(Resource.String.confirm),
                    Resources.GetString(Resource.String.msgPhotoNoSaveDelete),
                    (o, args) => { File.Delete(PhotoFilePath); PhotoFilePath = string.Empty; ParentActivity.OnFinish(); });
                return;
            }
            ParentActivity.OnFinish();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Create the view
        /// </summary>
        /// <param name="inflater">Layout inflator</param>
        /// <param name="container">Frame containe of the gragment - package viewer</param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.capture_photos, container, false);
            TaskInstructions = view.FindViewById<TextView>(Resource.Id.textViewPhotoInstructions);
            ImagePreview = view.FindViewById<ImageView>(Resource.Id.imageViewPreview);
            TagText = view.FindViewById<EditText>(Resource.Id.editTextPhotoComment);

            // Each saved key is restored only when present, so a partial bundle leaves the other
            // properties at their current values.
            if (savedInstanceState != null)
            {
                if (savedInstanceState.ContainsKey("PhotoFilePath"))
                {
                    PhotoFilePath = savedInstanceState.GetString("PhotoFilePath");
                }
                if (savedInstanceState.ContainsKey("PhotoTag"))
                {
                    // The restored comment is written into the box before OnResume runs.
                    // SetDisplayControls does not clear this box, so the text survives recreation.
                    TagText.Text = savedInstanceState.GetString("PhotoTag");
                }
                if (savedInstanceState.ContainsKey("ActivityState"))
                {
                    // Casts the stored int back to the enum; this depends on the State member
                    // order staying the same.
                    ActivityState = (State)savedInstanceState.GetInt("ActivityState");
                }
                if (savedInstanceState.ContainsKey("PhotoRotation"))
                {
                    PhotoRotation = savedInstanceState.GetInt("PhotoRotation");
                }
            }

            // Button handlers are attached to the newly inflated views each time the view is
            // created.
            NewButton = view.FindViewById<Button>(Resource.Id.btnNewPhoto);
            NewButton.Click += btnNewPhoto_Click;

            SaveButton = view.FindViewById<Button>(Resource.Id.btnSavePhoto);
            SaveButton.Click += btnSavePhoto_Click;

            DoneButton = view.FindViewById<Button>(Resource.Id.btnDone);
            DoneButton.Click += btnDone_Click;
            
            return view;
        }

        /// <summary>
        /// Do Create the view
        /// </summary>
        /// <param name="view">The view component</param>
        /// <param name="savedInstanceState"></param>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Missing external storage only shows a warning; the screen still goes on to set up
            // its buttons.
            if (Android.OS.Environment.ExternalStorageState != Android.OS.Environment.MediaMounted)
            {
                DialogManager.DisplayNeutralAlert(Activity, Resources.GetString(Resource.String.error),
                   Resources.GetString(Resource.String.msgMediaStorageNotFound));
            }

            // Runs after OnCreateView so the buttons and preview it uses already exist.
            SortUi();
        }

        /// <summary>
        /// Activity Attach event 
        /// </summary>
        /// <param name="activity">Source activity</param>
        public override void OnAttach(Context activity)
        {
            base.OnAttach(activity);
            ParentActivity = Activity as ICapturePhotos;
        }

        /// <summary>
        /// Resume the activity to the state when it last was
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            // Reapplies the current state to the views, so restored state from OnCreateView takes
            // effect here.
            SetDisplayControls(ActivityState);
            Activity.InvalidateOptionsMenu();
        }

        /// <summary>
        /// Save state of the activity (during OnStop)
        /// </summary>
        /// <param name="outState"></param>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // These keys must match the ones read back in OnCreateView.
            outState.PutString("PhotoTag", TagText.Text);
            outState.PutString("PhotoFilePath", PhotoFilePath);
            outState.PutInt("ActivityState", (int)ActivityState);
            outState.PutInt("PhotoRotation", PhotoRotation);
        }

        /// <summary>
        /// Destroy the activity
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            // Frees the preview's bitmap when the fragment is destroyed.
            ImagingManager.RecycleImage(ImagePreview);
        }
        #endregion

        /// <summary>
        /// Determine and set the state of controls
        /// </summary>
        /// <param name="activityState">The current state</param>
        private void SetDisplayControls(State activityState)
        {
            // NoAction and PhotoSaved differ only in the instruction text. PhotoTaken hides the
            // instructions and leaves their text unchanged.
            switch (activityState)
            {
                case State.NoAction:
                    TaskInstructions.Visibility = ViewStates.Visible;
                    ImagePreview.Visibility = ViewStates.Gone;
                    TagText.Visibility = ViewStates.Gone;
                    TaskInstructions.Text =  Resources.GetString(Resource.String.msgChoosePhotoToTake);
                    break;
                case State.PhotoSaved:
                    TaskInstructions.Visibility = ViewStates.Visible;
                    ImagePreview.Visibility = ViewStates.Gone;
                    TagText.Visibility = ViewStates.Gone;
                    TaskInstructions.Text = Resources.GetString(Resource.String.msgTakePhoto);
                    break;
                case State.PhotoTaken:
                    TaskInstructions.Visibility = ViewStates.Gone;
                    ImagePreview.Visibility = ViewStates.Visible;
                    TagText.Visibility = ViewStates.Visible;
                    break;
            }
            // The state is stored here, so calling this method is how the other handlers change
            // state. The menu is then invalidated so the rotate items follow the new state.
            ActivityState = activityState;

            Activity.InvalidateOptionsMenu();
        }

        /// <summary>
        /// Determines whether the selected task identifier can be modified
        /// and sets view states based on the result.
        /// </summary>
        private void SortUi()
        {
            // The task and question ids are taken from the host each time the view is set up, so
            // they are not part of the saved bundle.
            SelectedTaskId = ParentActivity.GetSelectedTaskId();
            QuestionId = ParentActivity.GetQuestionId();

            // Load image if we are already in the Photo Taken State
            if (ActivityState == State.PhotoTaken)
            {
                // When the screen is restored into PhotoTaken, the layout listener is armed again
                // so the pending picture reappears in the preview.
                ImagePreview.ViewTreeObserver.AddOnGlobalLayoutListener(this);
            }

            // The same task permission enables or disables all three buttons together.
            var canModify = TaskBL.CanModify(SelectedTaskId);
            NewButton.Enabled = canModify;
            SaveButton.Enabled = canModify;
            DoneButton.Enabled = canModify;
        }

        /// <summary>
        /// Launch the camera application
        /// </summary>
        private void TakePhoto()
        {
            // Each new capture starts unrotated, so a rotation from a discarded picture is not
            // carried over.
            PhotoRotation = 0;
            // The result comes back in OnActivityResult.
            StartActivityForResult(IntentFactory.TakePhotoIntent(Activity), (int)RequestCodes.TakePhoto);
        }

        private void RotatePreview(ImagingManager.RotationDirection direction)
        {
            // Rotation adds up: each press adds the direction's int value to the total. When the
            // absolute total reaches exactly 360, it resets to 0.
            PhotoRotation += (int)direction;

            if (Math.Abs(PhotoRotation) == 360)
            {
                PhotoRotation = 0;
            }

            // The current preview bitmap is released before a new one is decoded from the file at
            // the view's size.
            ImagingManager.RecycleImage(ImagePreview);
            using (var bitmap = ImagingManager.LoadAndResizeBitmap(PhotoFilePath, ImagePreview.Width, ImagePreview.Height))
            {
               if (bitmap != null)
                {
                    // The total rotation is applied to a freshly loaded bitmap, not stacked on the
                    // previous preview. At 0 the loaded bitmap is shown directly; otherwise a
                    // rotated copy is shown and the loaded original is recycled.
                    if(PhotoRotation == 0)
                    {
                        ImagePreview.SetImageBitmap(bitmap);
                    }else{
						using (var rotatedBitmap = ImagingManager.RotateBitmap(bitmap, PhotoRotation))
						{
							ImagePreview.SetImageBitmap(rotatedBitmap);
                        }
				        bitmap.Recycle();
                    }
                   
                }
                else
                {
                    // A null bitmap from the loader leaves the preview as recycled and shows an
                    // error toast.
                    Toast.MakeText(Activity, Resources.GetString(Resource.String.msgErrPhotoPreview), ToastLength.Short).Show();
                }
            }
        }

        /// <summary>
        /// Called after a layout pass, when ImagePreview has a width and height to scale the bitmap
        /// to. It is registered from PhotoTaken and SortUi.
        /// </summary>
        public void OnGlobalLayout()
        {
            if (!string.IsNullOrEmpty(PhotoFilePath))
            {
                ImagePreview.SetImageBitmap(ImagingManager.LoadAndResizeBitmap(PhotoFilePath,
                    ImagePreview.Width, ImagePreview.Height));
            }

            // The listener removes itself, so each registration loads the preview only once.
            ImagePreview.ViewTreeObserver.RemoveGlobalOnLayoutListener(this);
        }


        #region Constants
        /// <summary>
        /// The declaration order fixes the int values stored in the instance-state bundle.
        /// </summary>
        private enum State
        {
            NoAction,
            PhotoTaken,
            PhotoSaved
        }

        #endregion
    }
}

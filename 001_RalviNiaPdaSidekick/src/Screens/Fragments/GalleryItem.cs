/*
 * Shows one stored task photo with its comment, chosen by a TaskFileId passed in the fragment
 * arguments. The image can only be scaled once the ImageView has a size, so loading starts from a
 * layout-change listener on the root view. The first call that sees a non-zero size removes the
 * listener, so the load runs once. The record lookup and bitmap decode run on a background task,
 * and a continuation on the UI scheduler replaces the progress bar with the image and tag text or
 * with an error message.
 */
namespace RalviNia.Pda.Sidekick.Screens.Fragments
{
    using Android.App;
    using Android.Graphics;
    using Android.OS;
    using Android.Views;
    using Android.Support.V4.App;
    using Android.Views.Animations;
    using Android.Widget;
    using System;
    using System.Threading.Tasks;
    using Core.BL;
    using RalviNia.Pda.Sidekick.Common;
    using RalviNia.Pda.Sidekick.Common.TransferObjects;

    /// <summary>
    /// Image preview item fragment
    /// </summary>
    [Activity(Label = "Gallery Item", Icon = "@drawable/TaskTypePhotos")]
    public class GalleryItem : Android.Support.V4.App.Fragment, View.IOnLayoutChangeListener
    {
        #region Properties

        /// <summary>
        /// Read from the "TaskFileId" argument; Bundle.GetInt gives 0 when the key is absent.
        /// </summary>
        private int TaskFileId { get; set; }
        private ProgressBar ActivityProgress { get; set; }
        private ImageView ImagePreview { get; set; }
        private TextView ImageTag { get; set; }
        /// <summary>
        /// Kept so the layout listener can be removed later, here and in OnDestroy.
        /// </summary>
        private View CurrentView { get; set; }

        #endregion

        #region Overrides
        /// <summary>
        /// Create the view.
        /// </summary>
        /// <param name="inflater">Layout inflator</param>
        /// <param name="container">Frame containe of the gragment - package viewer</param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            CurrentView =  inflater.Inflate(Resource.Layout.gallery_item, container, false);
            TaskFileId = Arguments.GetInt("TaskFileId");
            ActivityProgress = CurrentView.FindViewById<ProgressBar>(Resource.Id.progressBarActivity);
            ImagePreview = CurrentView.FindViewById<ImageView>(Resource.Id.imageViewPreview);
            ImageTag = CurrentView.FindViewById<TextView>(Resource.Id.textViewTag);
            
            // Image loading is started from OnLayoutChange, not here, because the preview has no
            // size yet.
            CurrentView.AddOnLayoutChangeListener(this);
            return CurrentView;
        }

        /// <summary>
        /// Retrieve and scale the image that belongs to this fragment
        /// </summary>
        private void RetrieveAndScaleImage()
        {
            // Before measurement the view reports zero size; returning keeps the listener attached
            // so a later layout change tries again.
            if (ImagePreview == null || ImagePreview.Width == 0 || ImagePreview.Height == 0)
            {
                return;
            }
            TaskFileDTO taskFile = null;

            // The progress bar shows while the preview and tag are hidden until the continuation
            // finishes.
            ActivityProgress.Visibility = ViewStates.Visible;
            ImagePreview.Visibility = ViewStates.Gone;
            ImageTag.Visibility = ViewStates.Gone;

            // The listener is removed once a real size is seen, so later layout changes do not
            // reload the image.
            if (ImagePreview.Width > 0 && ImagePreview.Height > 0)
            {
				CurrentView.RemoveOnLayoutChangeListener(this);
            }

            Bitmap image = null;

            // taskFile and image are locals captured by both lambdas. The worker writes them and
            // the continuation reads them after the task completes.
            var task = Task.Factory.StartNew(() =>
            {
                taskFile = TaskBL.FindTaskFileById(TaskFileId);
                if (taskFile == null)
                {
                    // A missing record leaves both locals null; the continuation then shows the
                    // cannot-open message.
                    return;
                }
				
                try
                {
                    var filePath = TaskBL.GetTargetFilePath(taskFile.TaskId, taskFile.FileName);
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        // The bitmap is decoded to fit the preview's current width and height.
                        image = ImagingManager.LoadAndResizeBitmap(filePath,
                            ImagePreview.Width, ImagePreview.Height);
                    }
                }
                catch (Exception ex)
                {
                    // Decode failures are logged with a "Start New" tag and a toast is posted to
                    // the UI thread; image stays null.
                    Logging.SaveException(ex, "Start New");
                    Activity.RunOnUiThread(() =>
                        Toast.MakeText(Activity, Resources.GetString(Resource.String.msgErrCantOpenFile), ToastLength.Short).Show());
                }
            });


            // The continuation uses the synchronization context current when RetrieveAndScaleImage
            // runs, which is the layout callback's UI thread, so it can update views.
            task.ContinueWith(t =>
            {
                try
                {
                    // Any previous bitmap is released before the new image or the error state is
                    // shown.
                    ImagingManager.RecycleImage(ImagePreview);
                    // If either the record or the bitmap is missing, the image stays hidden and
                    // the tag shows the cannot-open message. The finally block still runs.
                    if (taskFile == null || image == null)
                    {
                        ImagePreview.Visibility = ViewStates.Gone;
                        ImageTag.Text = Resources.GetString(Resource.String.msgErrCantOpenFile);
                        return;
                    }
                    if (taskFile != null)
                    {
                        if (image != null)
                        {
                            ImagePreview.Visibility = ViewStates.Visible;
                            ImagePreview.SetImageBitmap(image);
                        }

                        // A placeholder message replaces an empty comment.
                        ImageTag.Text = string.IsNullOrEmpty(taskFile.EngineerComments)
                            ? Resources.GetString(Resource.String.msgErrPhotoNoCommentsAvailable)
                            : taskFile.EngineerComments;
                    }

                    // After the bitmap is handed to the view, the local wrapper is disposed and
                    // cleared.
                    if (image != null)
                    {
                        image.Dispose();
                        image = null;
                    }

                }
                catch (Exception ex)
                {
                    Logging.SaveException(ex, "Continue With");
                }
                finally
                {
                    // Runs on every outcome, so the progress bar always gives way to the tag text.
                    ActivityProgress.Visibility = ViewStates.Gone;
                    ImageTag.Visibility = ViewStates.Visible;
                }

            }, TaskScheduler.FromCurrentSynchronizationContext());

        }

        /// <summary>
        /// Destroy the fragment
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            if (CurrentView != null)
            {
                // Removes the listener in case no load ever ran.
                CurrentView.RemoveOnLayoutChangeListener(this);
            }
            ImagingManager.RecycleImage(ImagePreview);
            // Clearing the field makes a late call to RetrieveAndScaleImage return at its null
            // check.
            ImagePreview = null;
        }

        #endregion

        #region Events
        /// <summary>
        /// Layout event
        /// </summary>
        public void OnLayoutChange(View v, int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom)
        {
            this.RetrieveAndScaleImage();
        }
        #endregion
    }
}

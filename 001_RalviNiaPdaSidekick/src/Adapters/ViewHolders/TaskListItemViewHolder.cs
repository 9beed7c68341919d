/*
 * Caches the text, image and layout views of one task list row, including the photo count, camera
 * image and service-level strip. The views are looked up once by resource id so an adapter can
 * keep the holder in the row's Tag and refill it on recycling. The empty constructor leaves every
 * field null.
 */
namespace RalviNia.Pda.Sidekick.Adapters.ViewHolders
{
    using Android.Views;
    using Android.Widget;

    public class TaskListItemViewHolder : Java.Lang.Object
    {
        public TextView TaskTypeName;

        public TextView TaskInstructions;

        public TextView TaskAdditionalInformation;

        public ImageView TaskTypeImage;

        public ImageView TaskStatusImage;

        public TextView PhotoCount;

        public ImageView CameraImage;

	    public LinearLayout SlaLayout;

        public TaskListItemViewHolder()
        {
            
        }

	    /// <summary>
	    /// The lookups use the ids as spelled in the layout resources, for example
	    /// task_instructionds. FindViewById returns null for an id that is absent from the inflated
	    /// row, leaving that field null.
	    /// </summary>
	    public TaskListItemViewHolder(View parent)
	    {
	        TaskTypeName = parent.FindViewById<TextView>(Resource.Id.task_type_name);
	        TaskInstructions = parent.FindViewById<TextView>(Resource.Id.task_instructionds);
	        TaskAdditionalInformation = parent.FindViewById<TextView>(Resource.Id.task_additional_info);
	        TaskTypeImage = parent.FindViewById<ImageView>(Resource.Id.task_type_image);
	        TaskStatusImage = parent.FindViewById<ImageView>(Resource.Id.task_status_image);
	        PhotoCount = parent.FindViewById<TextView>(Resource.Id.photoCount);
	        CameraImage = parent.FindViewById<ImageView>(Resource.Id.cameraImage);
	        SlaLayout = parent.FindViewById<LinearLayout>(Resource.Id.slaLayout);
	    }

    }
}

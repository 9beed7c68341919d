/*
 * Caches the image and three text views of one main menu row, looked up once by resource id so a
 * list adapter can reuse them when the row is recycled. Deriving from Java.Lang.Object lets an
 * instance be stored in a view's Tag. The empty constructor leaves every field null.
 */
namespace RalviNia.Pda.Sidekick.Adapters.ViewHolders
{
    using Java.Lang;
    using Android.Views;
	using Android.Widget;

    public class MainMenuItemViewHolder : Java.Lang.Object
    {
        public ImageView ImgMenuItem;

        public TextView Heading;

        public TextView Description;

        public TextView FurtherInformation;

        public MainMenuItemViewHolder()
        {
            
        }

        public MainMenuItemViewHolder(View parent)
        {
            ImgMenuItem = parent.FindViewById<ImageView>(Resource.Id.img_menu_item);
            Heading = parent.FindViewById<TextView>(Resource.Id.menu_item_heading);
            Description = parent.FindViewById<TextView>(Resource.Id.menu_item_description);
            FurtherInformation = parent.FindViewById<TextView>(Resource.Id.menu_item_further_information);
        }

    }
}

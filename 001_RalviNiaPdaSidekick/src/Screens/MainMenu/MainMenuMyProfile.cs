/*
 * Shows the profile screen by inflating the shared content frame layout without attaching it to
 * the container, leaving that to the fragment manager.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;

namespace RalviNia.Pda.Sidekick.Screens.MainMenu
{
    [Activity(Label = "My Profile", Icon = "@drawable/Support")]
    public class MainMenuMyProfile : Android.Support.V4.App.Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.content_frame,container, false);
        }
    }
}

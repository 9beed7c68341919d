/*
 * Fragment whose view is just the FragmentJobDetailFiles layout.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;

namespace RalviNia.Pda.Sidekick.Screens
{
    [Activity(Label = "My Activity")]
    public class JobDetailFiles : Android.Support.V4.App.Fragment
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The last argument, false, returns the view without attaching it, leaving the
            // container to add it.
            return inflater.Inflate(Resource.Layout.FragmentJobDetailFiles, container, false);
        }
    }
}

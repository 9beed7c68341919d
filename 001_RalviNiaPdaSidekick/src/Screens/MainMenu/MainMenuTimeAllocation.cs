/*
 * Inflates the time allocation layout and returns it. The fragment has no fields, handlers or
 * saved state, so the screen shows only what the layout defines.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Fragment = Android.Support.V4.App.Fragment;

namespace RalviNia.Pda.Sidekick.Screens.MainMenu
{
	[Activity(Label = "Time Allocation", Icon = "@drawable/Support")]
	public class MainMenuTimeAllocation : Fragment
	{
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.MainMenuTimeAllocation, container, false);

			return view;
		}
	}
}

/*
 * Edits the results part of the host activity's PAT test; the host must implement
 * IPatUpdatedListener. Each of the four results is a nullable bool bound to its own spinner
 * through a getter and a setter lambda. The paperwork checkbox writes straight to the test. Every
 * change calls OnUpdated, and all controls are disabled when the host asks.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Core.BL;
using Fragment = Android.Support.V4.App.Fragment;

namespace RalviNia.Pda.Sidekick.Screens.Tasks.Pat
{
    /// <summary>
    /// The results of the four PAT tests ("-", "Pass" or "Fail") and whether the paperwork is completed.
    /// </summary>
    public class Results : Fragment
    {
        private IPatUpdatedListener Listener
        {
            get { return (IPatUpdatedListener)Activity; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.PatResults, container, false);
            var patTest = Listener.PatTest;

            // Each pair of lambdas reads and writes one property of the same test object, so
            // BindResult works unchanged for all four tests.
            BindResult(view, Resource.Id.spnPatVisualResult, () => patTest.VisualResult, value => patTest.VisualResult = value);
            BindResult(view, Resource.Id.spnPatEarthResult, () => patTest.EarthResult, value => patTest.EarthResult = value);
            BindResult(view, Resource.Id.spnPatBreakResult, () => patTest.BreakResult, value => patTest.BreakResult = value);
            BindResult(view, Resource.Id.spnPatFlashResult, () => patTest.FlashResult, value => patTest.FlashResult = value);

            var paperwork = view.FindViewById<CheckBox>(Resource.Id.chkPatPaperwork);
            paperwork.Checked = patTest.PaperworkCompleted;
            paperwork.Enabled = !Listener.DisableAllControls;
            // Each change of the check is written to the test and reported, with no comparison
            // against the stored value.
            paperwork.CheckedChange += (sender, args) =>
            {
                patTest.PaperworkCompleted = paperwork.Checked;
                Listener.OnUpdated();
            };

            return view;
        }

        /// <summary>
        /// Shows a result in its spinner: position 0 is no result, 1 a pass and 2 a fail.
        /// </summary>
        private void BindResult(View view, int spinnerId, Func<bool?> result, Action<bool?> update)
        {
            var adapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleSpinnerItem, TaskBL.GetPatResultReasons());
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);

            var spinner = view.FindViewById<Spinner>(spinnerId);
            spinner.Adapter = adapter;
            // Example: a result of false selects position 2, and null selects 0.
            spinner.SetSelection(result().HasValue ? (result().Value ? 1 : 2) : 0);
            spinner.Enabled = !Listener.DisableAllControls;
            spinner.ItemSelected += (sender, args) =>
            {
                // Position 0 gives null, 1 true and 2 false. A selection equal to the stored
                // value, such as the initial one, raises no update.
                var selected = args.Position == 0 ? (bool?)null : args.Position == 1;
                if (selected == result())
                {
                    return;
                }

                update(selected);
                Listener.OnUpdated();
            };
        }
    }
}

/*
 * Shows the PAT inspection issues as checkboxes and writes each change straight into the PAT
 * result object held by the hosting activity. OnCreateView reads that object through
 * IPatUpdatedListener and passes each issue to BindIssue. BindIssue shows the stored value and
 * disables the checkbox when the host asks for all controls to be disabled. It then hooks the
 * checkbox's change event so that a tick updates one property and calls OnUpdated, which lets the
 * host save.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using RalviNia.Pda.Sidekick.Common;
using Fragment = Android.Support.V4.App.Fragment;

namespace RalviNia.Pda.Sidekick.Screens.Tasks.Pat
{
    /// <summary>
    /// The issues found on inspection that keep the PAT test from being done.
    /// </summary>
    public class Visual : Fragment
    {
        /// <summary>
        /// The hosting activity, seen through the listener interface. The cast throws if the host
        /// does not implement IPatUpdatedListener.
        /// </summary>
        private IPatUpdatedListener Listener
        {
            get { return (IPatUpdatedListener)Activity; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.PatVisual, container, false);
            // Every lambda below captures this patTest and writes into it.
            var patTest = Listener.PatTest;

            BindIssue(view, Resource.Id.chkSocketNoAccessIssue, patTest.SocketNoAccessIssue, value => patTest.SocketNoAccessIssue = value);
            BindIssue(view, Resource.Id.chkSocketFailedIssue, patTest.SocketFailedIssue, value => patTest.SocketFailedIssue = value);
            BindIssue(view, Resource.Id.chkPowerNoAccessIssue, patTest.PowerNoAccessIssue, value => patTest.PowerNoAccessIssue = value);
            BindIssue(view, Resource.Id.chkCantRemoveHeaderIssue, patTest.CantRemoveHeaderIssue, value => patTest.CantRemoveHeaderIssue = value);
            BindIssue(view, Resource.Id.chkOtherCommentIssue, patTest.OtherCommentIssue, value => patTest.OtherCommentIssue = value);

            return view;
        }

        /// <summary>
        /// Checked is set before the handler is attached. Setting it afterwards would fire
        /// CheckedChange while the view is built and call OnUpdated for a value that never changed.
        /// </summary>
        private void BindIssue(View view, int checkBoxId, bool isChecked, Action<bool> update)
        {
            var checkBox = view.FindViewById<CheckBox>(checkBoxId);
            checkBox.Checked = isChecked;
            checkBox.Enabled = !Listener.DisableAllControls;
            checkBox.CheckedChange += (sender, args) =>
            {
                // Reads the checkbox's own state after the change, so the property always ends up
                // equal to what is shown.
                update(checkBox.Checked);
                Listener.OnUpdated();
            };
        }
    }
}

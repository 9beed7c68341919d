/*
 * Lists the stock lines of one task and lets the user enter a line's installed quantity through a
 * dialog. The task and user ids come from the constructor or SetTaskId.
 * DisplayTaskStockInformation reloads the lines from TaskBL on each resume, on RefreshData and
 * after every save; it first zeroes untouched optional lines when the user's configuration asks
 * for it. The selected task, the Enabled flag and the scroll position are kept in the saved-state
 * bundle. After a save, StockBL is asked whether negative stock resulted.
 */
using System;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using RalviNia.Pda.Sidekick.Adapters;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL;
using Android.Support.V4.App;

namespace RalviNia.Pda.Sidekick.Screens.Fragments
{
    public class TaskStockList : Android.Support.V4.App.ListFragment
    {
        private int SelectedTaskId { get; set; }
        private int SelectedStockId { get; set; }
        public bool Enabled { get; set; }
        private int PositionAtRecycle { get; set; }

        private int UserId { get; set; }
        /// <summary>
        /// Both counts read the adapter set by DisplayTaskStockInformation, so that method must
        /// have run first.
        /// </summary>
        public int NumberOfStockItems { get { return ListAdapter.Count; } }
        public int TotalActionedQuantity { get { return ((TaskStockListAdapter)ListAdapter).TotalActionedQuantity; } }

        public TaskStockList()
        {
        }

        public TaskStockList(int taskId)
        {
            SelectedTaskId = taskId;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SelectedTaskId = savedInstanceState == null ? SelectedTaskId : savedInstanceState.GetInt("SelectedTaskId", SelectedTaskId);
            // With no saved state, Enabled starts true and replaces any value set before OnCreate;
            // otherwise the saved value is restored.
            Enabled = savedInstanceState == null || savedInstanceState.GetBoolean("Enabled", Enabled);
            PositionAtRecycle = savedInstanceState == null ? PositionAtRecycle : savedInstanceState.GetInt("PositionAtRecycle", PositionAtRecycle);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.TaskStockList, container, false);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            
            // The header is not selectable and occupies list position 0, so list positions are
            // offset by one from the adapter's rows; clicks use the row id instead.
            ListView.AddHeaderView(View.Inflate(Activity, Resource.Layout.ListViewHeader, null), null, false);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutInt("SelectedTaskId", SelectedTaskId);
            outState.PutBoolean("Enabled", Enabled);
            // Saves the live first visible position, not the last stored PositionAtRecycle.
            outState.PutInt("PositionAtRecycle", ListView.FirstVisiblePosition);
        }

        public void SetTaskId(int taskId, int userId)
        {
            // UserId is set only here and is not saved in the bundle, so after recreation it is 0
            // until this is called again.
            SelectedTaskId = taskId;
            UserId = userId;
        }

        public void RefreshData()
        {
            DisplayTaskStockInformation(); 
        }

        private void DisplayTaskStockInformation()
        {
            var results = TaskBL.FindTaskStockInformationByTaskId(SelectedTaskId);

            // Optional lines have zero requested and no installed quantity recorded yet. For
            // example, requested 0 with installed null qualifies, while requested 0 with installed
            // 0 does not, so each line is zeroed at most once.
            var optionalStock = results.Where(ts => ts.QuantityRequested == 0 && ts.QuantityInstalled == null).ToList();
            var userConfZeroStockInd = UserBL.GetUserConfigurationValue(UserBL.UserPdaConfigurationTypes.ZeroOptionalStockOnDisplay, UserId);
            // Zeroing happens only when the user's ZeroOptionalStockOnDisplay setting equals 1
            // and, checked below, only once the task has started.
            if (optionalStock.Any() && userConfZeroStockInd == 1)
            {
                var task = TaskBL.FindById(SelectedTaskId);

                if (task.Started != null)
                {
                    optionalStock.ForEach(ts => ts.QuantityInstalled = 0);

                    // All optional lines are saved in one InsertOrUpdate call; a failure is logged
                    // rather than shown to the user.
                    var success = TaskBL.InsertOrUpdate(optionalStock.Select(ts => ts.CreateTaskStock()).ToList());

                    if (!success)
                    {
                        Logging.SaveException(new Exception("Unable to zero optional stock items for this user."));
                    }
                    else
                    {
                        Toast.MakeText(Activity, Resources.GetString(Resource.String.ZeroStockOnDisplayComplete), ToastLength.Short)
                            .Show();
                    }
                }
            }
            
            ListAdapter = null;
            ListAdapter = new TaskStockListAdapter(Activity, results);

            // PositionAtRecycle comes from FirstVisiblePosition, so it counts the header row as
            // position 0.
            ListView.SetSelectionFromTop(PositionAtRecycle, 0);
        }

        public override void OnResume()
        {
            base.OnResume();

            DisplayTaskStockInformation();
        }

        public override void OnListItemClick(ListView l, View v, int position, long id)
        {
            base.OnListItemClick(l, v, position, id);

            // While the list is disabled, taps are ignored and no quantity dialog opens.
            if (!Enabled)
                return;

            // The adapter's row id is taken as the stock id and kept for the save handler.
            SelectedStockId = (int)id;

            var dialogView = Activity.LayoutInflater.Inflate(Resource.Layout.TaskStockQuantitySelection, null);
            var stockCaption = dialogView.FindViewById<TextView>(Resource.Id.txtStockCaption);
            var txtStockRequredQuantity = dialogView.FindViewById<TextView>(Resource.Id.txtStockRequiredQuantity);
            var txtCurrentStockQuantity = dialogView.FindViewById<TextView>(Resource.Id.txtCurrentStockQuantity);
            var taskStock = TaskBL.FindTaskStockInformationByStockAndTaskId(SelectedStockId, SelectedTaskId);
            stockCaption.Text = taskStock == null
                ? Resources.GetString(Resource.String.NoStockInformationAvailable)
                : string.Format("{0}: {1}", taskStock.StockCode, taskStock.StockDescription);
            // Quantities are shown as magnitudes, e.g. a stored -3 appears as 3. A missing line or
            // a missing installed quantity shows 0.
            txtStockRequredQuantity.Text = taskStock == null ? "0" : Math.Abs(taskStock.QuantityRequested).ToString();
            txtCurrentStockQuantity.Text = taskStock == null || taskStock.QuantityInstalled == null ? "0" : Math.Abs(taskStock.QuantityInstalled.Value).ToString();

            var builderSingle = new AlertDialog.Builder(Activity);
            var dialog =
                builderSingle.SetTitle(Resources.GetString(Resource.String.InputTitleHeading))
                    .SetView(dialogView)
                    .SetPositiveButton(Resources.GetString(Resource.String.Save), OnStockQuantitySelected_Click)
                    .SetNegativeButton(Resources.GetString(Resource.String.Cancel), (sender, args) => { ((Dialog)sender).Cancel(); })
                    .Create();
            // Opens the soft keyboard together with the dialog, so the quantity can be typed
            // straight away.
            dialog.Window.SetSoftInputMode(SoftInput.StateVisible);
            dialog.Show();
        }

        private async void OnStockQuantitySelected_Click(object sender, DialogClickEventArgs dialogClickEventArgs)
        {
            var dialog = (Dialog)sender;
            var stockQty = (TextView)dialog.FindViewById(Resource.Id.txtStockQuantity);

            int actualStockQty;
            // Empty or non-numeric text shows an alert and nothing is saved.
            if (!int.TryParse(stockQty.Text, out actualStockQty))
            {
                DialogManager.DisplayNeutralAlert(Activity, Resources.GetString(Resource.String.InformationTitle), Resources.GetString(Resource.String.NumericInput));
                return;
            }

            var taskStock = TaskBL.FindTaskStockByTaskAndStockId(SelectedTaskId, SelectedStockId);
            taskStock.QuantityInstalled = actualStockQty;

            if (!TaskBL.InsertOrUpdate(taskStock))
            {
                DialogManager.DisplayNeutralAlert(Activity, Resources.GetString(Resource.String.InformationTitle), Resources.GetString(Resource.String.InputError));
                return;
            }

            // The scroll position is captured before the reload, and the reload scrolls the list
            // back to it.
            PositionAtRecycle = ListView.FirstVisiblePosition;
            DisplayTaskStockInformation();

            dialog.Dismiss();

            bool createdNegatives = false;

            // A zero quantity skips the negative-stock check; otherwise the check is awaited after
            // the dialog has closed.
            if (actualStockQty != 0)
                createdNegatives = await StockBL.HasCreatedNegatives(UserId, SelectedTaskId, SelectedStockId);

            if (createdNegatives)
                DialogManager.DisplayNeutralAlert(Activity, Resources.GetString(Resource.String.WarningTitle), Resources.GetString(Resource.String.NegativeStockCreated));
        }
    }
}

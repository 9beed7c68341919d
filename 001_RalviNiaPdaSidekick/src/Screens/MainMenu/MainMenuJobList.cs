/*
 * Shows the logged-in user's jobs in a list, lets the user sort and filter them, and starts job
 * download and upload through the static ThreadManager while a progress dialog is shown. The list
 * is reloaded by SetDataSourceAndRefresh: SetDataSource queries JobBL on a background thread using
 * the current sort and filter state and builds a new adapter, then RefreshList attaches it on the
 * UI thread. Dialogs are given this fragment as their target and report choices back through
 * Action, which updates that state and reloads. ThreadManager events are handled only between
 * OnStart and OnStop, and the handlers marshal to the UI thread. Sort, filter, selection, scroll
 * position and completed-job count survive recreation through the saved bundle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using RalviNia.Pda.Sidekick.Adapters;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.TransferObjects;
using RalviNia.Pda.Sidekick.Core.BL;
using RalviNia.Pda.Sidekick.Core.DAL;
using RalviNia.Pda.Sidekick.Screens.Dialogs;
using System.Threading.Tasks;
using static RalviNia.Pda.Sidekick.Core.BL.JobBL;
using static RalviNia.Pda.Sidekick.Core.BL.DataSyncronisationBL;

namespace RalviNia.Pda.Sidekick.Screens.MainMenu
{
    [Activity(Label = "Job Management", Icon = "@drawable/JobList")]
    public class MainMenuJobList : Android.Support.V4.App.Fragment, IDialogAction
    {
        #region Properties

        /// <summary>
        /// A new adapter is built on every reload rather than updated in place, and RefreshList
        /// swaps it into the list view.
        /// </summary>
        private JobListAdapter JobsDataSource { get; set; }
        /// <summary>
        /// Null until the first SetDataSource finishes; ProgressIndication(false) reads its Count,
        /// so it must only run after a load.
        /// </summary>
        private IList<JobListDTO> JobList { get; set; }
        /// <summary>
        /// Ordinal cast to JobSortCondition in SetDataSource; it arrives from the sort dialog as
        /// text and is parsed in Action.
        /// </summary>
        private int SortCriteriaSelected { get; set; }
        /// <summary>
        /// Ordinal cast to JobFilterCondition; changing it to a different value clears
        /// FilterCheckedSelection in Action.
        /// </summary>
        private int FilterCriteriaSelected { get; set; }
        /// <summary>
        /// Index of the first visible row, captured in OnPause or restored from the bundle and
        /// reapplied by RefreshList; reset to 0 whenever a filter is applied.
        /// </summary>
        private int PositionAtRecycle { get; set; }
        /// <summary>
        /// Indices into FilterSelectionItems; null means every item counts as selected, while an
        /// empty list selects none.
        /// </summary>
        private List<int> FilterCheckedSelection { get; set; }
        private List<string> FilterSelectionItems { get; set; }
        /// <summary>
        /// Id of the last tapped row, passed to the adapter and used to open the job details
        /// screen.
        /// </summary>
        private int SelectedJobId { get; set; }
        /// <summary>
        /// Completed-job count seen at the last OnStart; OnStart prompts only when the count has
        /// grown past it, and UploadJobs resets it to 0.
        /// </summary>
        private int NumberOfCompletedJobs { get; set; }

        private ListView JobListView { get; set; }
        private TextView EmptyMessage { get; set; }
        private ProgressDialog ProgressDialog { get; set; }
        private ProgressBar ActivityProgress { get; set; }

        /// <summary>
        /// Null when the host activity does not implement INavigationDrawer, since it is set with
        /// an as-cast; DownloadCompleted checks for this.
        /// </summary>
        private INavigationDrawer ParentActivity { get; set; }

        /// <summary>
        /// Read from preferences on every access; OnResume treats 0 as no logged-in user.
        /// </summary>
        private int UserId => PreferenceManager.GetLoggedInUserId(Activity);

        #endregion

        #region OnCreate

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Without this, OnCreateOptionsMenu is not called and the download, upload, sort and
            // filter actions never appear.
            HasOptionsMenu = true;
        }

        public override void OnAttach(Context activity)
        {
            base.OnAttach(activity);
            ParentActivity = Activity as INavigationDrawer;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.list_jobs, container, false);

            // Starts empty so SetDataSource's projection works before any filter selection;
            // OnActivityCreated runs after this and may replace it from the bundle.
            FilterSelectionItems = new List<string>();
            JobListView = view.FindViewById<ListView>(Resource.Id.listJobs);
            ActivityProgress = view.FindViewById<ProgressBar>(Resource.Id.progressBarMain);
            EmptyMessage = view.FindViewById<TextView>(Android.Resource.Id.Empty);

            // The true branch shows only the spinner and never reads JobList, which is still null
            // at this point.
            ProgressIndication(true);

            if (JobListView != null)
                JobListView.ItemClick += (sender, e) =>
                {
                    // The adapter's item id is used as the job id and narrowed to int.
                    SelectedJobId = (int)e.Id;

                    ShowJobDetails();
                };

            return view;
        }

        /// <summary>
        /// Looks up the job to get its outlet id, then opens the selection dialog with this
        /// fragment as target, so the call, navigate and view choices come back through Action.
        /// </summary>
        private void ShowJobDetails()
        {
            //find outlet with jobs id in search results
            var jobDetails = JobBL.FindById(SelectedJobId);
            var jobSelectionDialog = JobSelectionDialog.CreateInstance(SelectedJobId, jobDetails.OutletId);
            jobSelectionDialog.SetTargetFragment(this, 0);

            jobSelectionDialog.Show(FragmentManager, "jobSelectionDialog");
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.jobmenu, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The sort and filter dialogs receive the current criterion to preselect it. The Tasks
            // returned by the download and upload methods are not awaited here, and every item
            // falls through to the base result.
            switch (item.ItemId)
            {
                case Resource.Id.action_download:
                    DownloadJobs();
                    break;
                case Resource.Id.action_upload:
                    UploadJobs();
                    break;
                case Resource.Id.action_Sort:
                    var jobSortDialog = JobSortDialog.CreateInstance(SortCriteriaSelected);
                    jobSortDialog.SetTargetFragment(this, 0);

                    jobSortDialog.Show(FragmentManager, "sortFragment");
                    break;
                case Resource.Id.action_Filter:
                    var jobFilterDialog = JobFilterDialog.CreateInstance(FilterCriteriaSelected);
                    jobFilterDialog.SetTargetFragment(this, 0);

                    jobFilterDialog.Show(FragmentManager, "filterCriteriaFragment");
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Each call creates a new dialog and overwrites the field, so HideProgress and OnStop only
        /// dismiss the latest one.
        /// </summary>
        private void DisplayProgress(string title)
        {
            ProgressDialog = new ProgressDialog(Activity);
            ProgressDialog.SetMessage(title);
            // Matches DownloadUploadProgress, which scales progress to 0–100.
            ProgressDialog.Max = 100;
            ProgressDialog.SetProgressStyle(ProgressDialogStyle.Horizontal);
            ProgressDialog.Indeterminate = false;
            // Not cancelable, so it stays up until a completion handler, HideProgress or OnStop
            // dismisses it.
            ProgressDialog.SetCancelable(false);
            // An empty number format hides the "n/100" counter while the bar and percentage
            // remain.
            ProgressDialog.SetProgressNumberFormat(string.Empty);

            ProgressDialog.SetTitle(title);
            ProgressDialog.Show();

        }

        public override void OnStart()
        {
            base.OnStart();

            // These subscriptions are removed in OnStop, so the static ThreadManager only calls
            // back while the fragment is started; a transfer keeps running in between.
            ThreadManager.OnJobDownloadProgress += DownloadUploadProgress;
            ThreadManager.OnJobDownloadComplete += DownloadCompleted;

            ThreadManager.OnJobUploadProgress += DownloadUploadProgress;
            ThreadManager.OnJobUploadComplete += UploadCompleted;

            // A transfer started before the fragment stopped may still be running, so a fresh
            // dialog replaces the one OnStop dismissed.
            if (ThreadManager.JobDownloadInProgress)
                DisplayProgress(Resources.GetString(Resource.String.pgJob_Downloading));

            if (ThreadManager.JobUploadInProgress)
                DisplayProgress(Resources.GetString(Resource.String.pgJob_Uploading));

            // This only shows an alert; the rest of OnStart still runs.
            if (Android.OS.Environment.ExternalStorageState != Android.OS.Environment.MediaMounted)
                DialogManager.DisplayNeutralAlert(Activity, Resources.GetString(Resource.String.Common_Alert), Resources.GetString(Resource.String.Job_SDCardNotAvailableMessage));

            // The upload prompt is skipped while any transfer is running.
            if (!ThreadManager.JobDownloadInProgress && !ThreadManager.JobUploadInProgress) //check if there are files to upload
            {
                var completedJobs = JobBL.GetCompletedJobs(UserId).Count;

                // Example: 2 completed jobs were stored and 3 are found now, so the user is asked
                // to upload; on a later start with 3 still found, there is no prompt.
                if (completedJobs > NumberOfCompletedJobs)
                {
                    EventHandler<DialogClickEventArgs> positive = (sender, args) => UploadJobs();
                    EventHandler<DialogClickEventArgs> negative = (sender, args) => ((Dialog)sender).Dismiss();

                    DialogManager.DisplayTwoButtonAlert(Activity, Resources.GetString(Resource.String.Job_CompletedJobsNotAutomaticNotification), Resources.GetString(Resource.String.Job_CompletedJobsNotAutomaticQuestion), positive, negative, null, Resources.GetString(Resource.String.Common_Upload), Resources.GetString(Resource.String.Common_Cancel));
                }

                // The count is recorded whether or not a prompt was shown, so the same jobs do not
                // prompt again.
                NumberOfCompletedJobs = completedJobs;
            }
        }

        public override void OnStop()
        {
            base.OnStop();

            ThreadManager.OnJobDownloadProgress -= DownloadUploadProgress;
            ThreadManager.OnJobDownloadComplete -= DownloadCompleted;

            ThreadManager.OnJobUploadProgress -= DownloadUploadProgress;
            ThreadManager.OnJobUploadComplete -= UploadCompleted;

            //Dismiss the progress box as the UI will create a new one.
            if (ProgressDialog != null)
                ProgressDialog.Dismiss();
        }

        /// <summary>
        /// If ThreadManager already reports the download finished once the start call returns, the
        /// dialog is hidden here; otherwise DownloadCompleted hides it.
        /// </summary>
        private async Task DownloadJobs()
        {
            DisplayProgress(Resources.GetString(Resource.String.pgJob_Downloading));

            await ThreadManager.StartDownloadingJobs(UserId);

            if (!ThreadManager.JobDownloadInProgress)
                HideProgress();
        }

        /// <summary>
        /// Raised by ThreadManager, possibly off the UI thread, so all work is posted to the UI
        /// thread.
        /// </summary>
        private void DownloadCompleted(object sender, ActionResultEventArgs<bool> e)
        {
            Activity.RunOnUiThread(() =>
            {
                try
                {
                    // The list and navigation drawer are reloaded whether or not the download
                    // succeeded; only a failure adds a toast.
                    SetDataSourceAndRefresh();

                    if (ParentActivity != null)
                        ParentActivity.UpdateNavigationDrawer();

                    if (!e.Result)
                        Toast.MakeText(Activity, Resources.GetString(Resource.String.Job_DownloadFailed), ToastLength.Short).Show();
                }
                finally
                {
                    // Placed in finally so the dialog closes even if the refresh or the drawer
                    // update throws.
                    HideProgress();
                }
            });
        }

        private void UploadCompleted(object sender, ActionResultEventArgs<UploadResult> e)
        {
            Activity.RunOnUiThread(() =>
            {
                try
                {
                    // Only PartiallyComplete and Success reload the list; FileNotFound means there
                    // were no completed jobs to send; any other result shows the failure alert.
                    switch (e.Result)
                    {
                        case UploadResult.PartiallyComplete:
                            DialogManager.DisplayNeutralAlert(Activity, Resources.GetString(Resource.String.Job_UploadSuccessWithErros), Resources.GetString(Resource.String.Job_UploadSuccessWithErosMessage));
                            SetDataSourceAndRefresh(); //refresh incase job has uploaded ok
                            break;
                        case UploadResult.Success:
                            Toast.MakeText(Activity, Resources.GetString(Resource.String.Job_UploadSuccess), ToastLength.Short).Show();
                            SetDataSourceAndRefresh();  //refresh incase job has uploaded ok
                            break;
                        case UploadResult.FileNotFound:
                            Toast.MakeText(Activity, Resources.GetString(Resource.String.Job_UploadNoCompletedJobsMessage), ToastLength.Short).Show();
                            break;
                        default:
                            DialogManager.DisplayNeutralAlert(Activity, Resources.GetString(Resource.String.Job_UploadFailTitle), Resources.GetString(Resource.String.Job_UploadFail));
                            break;
                    }
                }
                finally
                {
                    HideProgress();
                }
            });

        }

        /// <summary>
        /// Dismisses the dialog but keeps the reference.
        /// </summary>
        private void HideProgress()
        {
            if (ProgressDialog != null)
                ProgressDialog.Dismiss();
        }

        /// <summary>
        /// With isWorking true, only the spinner shows. With false, the spinner hides and exactly
        /// one of the list or the empty message shows; for example, 0 jobs shows the empty message.
        /// </summary>
        private void ProgressIndication(bool isWorking)
        {
            ActivityProgress.Visibility = isWorking ? ViewStates.Visible : ViewStates.Gone;
            JobListView.Visibility = isWorking ? ViewStates.Gone : JobList.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
            EmptyMessage.Visibility = isWorking ? ViewStates.Gone : JobList.Count > 0 ? ViewStates.Gone : ViewStates.Visible;
        }

        private async Task UploadJobs()
        {
            // Reset so the next OnStart compares against 0; if 3 jobs remain completed after a
            // failed upload, 3 > 0 and the user is prompted again.
            NumberOfCompletedJobs = 0;
            DisplayProgress(Resources.GetString(Resource.String.pgJob_Uploading));

            await ThreadManager.StartUploadingJobs(UserId);

            if (!ThreadManager.JobUploadInProgress)
                HideProgress();
        }

        private void DownloadUploadProgress(object sender, ActionProgressEventArgs e)
        {
            // The fraction is scaled to match Max of 100, e.g. 0.42 becomes 42; the cast
            // truncates, so 0.999 becomes 99. It is computed before posting to the UI thread.
            var progressDiff = (int)(e.Progress * 100);

            Activity.RunOnUiThread(() =>
            {
                ProgressDialog.Progress = progressDiff;
                ProgressDialog.SetMessage(GetMessage(e.MessageIndex, e.Tag));
            });
        }

        /// <summary>
        /// Whenever no download is in progress, the index is read as an upload step; otherwise it
        /// is read as a download step.
        /// </summary>
        private string GetMessage(int messageIndex, string tag)
        {
            if (!ThreadManager.JobDownloadInProgress)
                return GetUploadMessage(messageIndex, tag);

            return GetDownloadMessage(messageIndex);
        }

        private string GetDownloadMessage(int messageIndex)
        {
            try
            {
                // The resource name is "sync" followed by the DownloadProgress member name with
                // spaces removed; an index with no defined member gives its digits, e.g. "sync7".
                var resourceId = $"sync{((DataSyncronisationBL.DownloadProgress)messageIndex)}".Replace(" ", string.Empty);
                // GetIdentifier returns 0 when no such string exists, and GetString then throws,
                // which is caught below.
                var id = Resources.GetIdentifier(resourceId, "string", Activity.PackageName);

                return Resources.GetString(id);
            }
            catch (Exception ex)
            {
                Logging.SaveException(ex, messageIndex.ToString()); // Logging incase the message index defined in file doesn't exist as a string resource identifier
                return Resources.GetString(Resource.String.Job_UnhandledError);
            }
        }
        // this method has to match the order of the parts of the message array in dataSync.UploadCompletedJobs(). this way, the messageIndex will reference the correct item
        private string GetUploadMessage(int messageIndex, string tag)
        {
            // The per-job and per-file steps append the tag after a space; an unknown index yields
            // the generic error string.
            switch (messageIndex)
            {
                case (int)UploadProgress.UploadingJobs:
                    return Resources.GetString(Resource.String.Job_UploadStarted);
                case (int)UploadProgress.UploadingJob:
                    return $"{Resources.GetString(Resource.String.Job_UploadingJob)} {tag}";
                case (int)UploadProgress.UploadingFile:
                    return $"{Resources.GetString(Resource.String.Job_UploadingImages)} {tag}";
                case (int)UploadProgress.Complete:
                    return Resources.GetString(Resource.String.Job_UploadSuccess);
                default:
                    return Resources.GetString(Resource.String.Job_UnhandledError);
            }
        }

        #endregion

        public override void OnResume()
        {
            base.OnResume();

            // With no logged-in user, the fragment logs, opens the login screen and finishes the
            // host activity instead of loading jobs.
            if (UserId == 0)
            {
                Logging.SaveException(new Exception("User Id 0 when it's not expected to be. Redirected to login."));
                StartActivity(IntentFactory.LoginScreen(Activity));
                Activity.Finish();
            }
            else
                SetDataSourceAndRefresh();
        }

        private void SetDataSourceAndRefresh()
        {
            // Must be called on the UI thread: the continuation's scheduler is taken from the
            // caller's synchronization context.
            ProgressIndication(true);

            // SetDataSource, which runs the database query and builds the adapter, runs on the
            // thread pool; the continuation assigns the adapter and reveals the list on the UI
            // thread.
            Task.Factory.StartNew(SetDataSource).ContinueWith(delegate
            {
                RefreshList();
                ProgressIndication(false);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public override void OnPause()
        {
            base.OnPause();
            // Saved so the reload in OnResume returns to the same row.
            PositionAtRecycle = JobListView.FirstVisiblePosition;
        }

        private void SetDataSource()
        {
            // Example: items ["A","B","C"] with checked [0,2] give ["A","C"]; a null selection
            // keeps all three; an empty selection keeps none.
            var filterSelection = FilterSelectionItems.Select((fi, index) => new { FilterItem = fi, Selected = FilterCheckedSelection == null || FilterCheckedSelection.Contains(index) }).Where(fi => fi.Selected).Select(fi => fi.FilterItem).ToList();
            JobList = JobBL.FindJobListByUserId(UserId, (JobSortCondition)SortCriteriaSelected, (JobFilterCondition)FilterCriteriaSelected, filterSelection);
            JobsDataSource = new JobListAdapter(Activity, JobList, SelectedJobId);
        }

        private void RefreshList()
        {
            //// Creating a whole new list rather than refreshing the underlying data
            ////Needed due to consant error when trying to refresh list collection and data set
            //http://stackoverflow.com/questions/13458237/the-content-of-the-adapter-has-changed-but-listview-did-not-receive-a-notificat
            JobListView.Adapter = null;
            JobListView.Adapter = JobsDataSource;
            // Puts the saved row at the top of the list with zero pixel offset.
            JobListView.SetSelectionFromTop(PositionAtRecycle, 0);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            // These keys must match those read in OnActivityCreated. The lists are written only
            // when non-null, so a null FilterCheckedSelection stays null after restore.
            base.OnSaveInstanceState(outState);
            outState.PutInt("FirstVisiblePosition", JobListView.FirstVisiblePosition);
            outState.PutInt("SortCriteriaSelected", SortCriteriaSelected);
            outState.PutInt("FilterCriteriaSelected", FilterCriteriaSelected);
            if (FilterCheckedSelection != null)
                outState.PutIntArray("FilterCheckedSelection", FilterCheckedSelection.ToArray());
            if (FilterSelectionItems != null)
                outState.PutStringArray("FilterSelectionItems", FilterSelectionItems.ToArray());
            outState.PutInt("SelectedJobId", SelectedJobId);
            outState.PutInt("NumberOfCompletedJobs", NumberOfCompletedJobs);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            // Runs after OnCreateView, so a restored FilterSelectionItems replaces the empty list
            // created there; on first creation nothing is restored.
            base.OnActivityCreated(savedInstanceState);

            if (savedInstanceState == null)
                return;

            PositionAtRecycle = savedInstanceState.GetInt("FirstVisiblePosition");
            SortCriteriaSelected = savedInstanceState.GetInt("SortCriteriaSelected");
            FilterCriteriaSelected = savedInstanceState.GetInt("FilterCriteriaSelected");
            if (savedInstanceState.ContainsKey("FilterCheckedSelection"))
                FilterCheckedSelection = savedInstanceState.GetIntArray("FilterCheckedSelection").ToList();
            if (savedInstanceState.ContainsKey("FilterSelectionItems"))
                FilterSelectionItems = savedInstanceState.GetStringArray("FilterSelectionItems").ToList();
            SelectedJobId = savedInstanceState.GetInt("SelectedJobId");
            NumberOfCompletedJobs = savedInstanceState.GetInt("NumberOfCompletedJobs");
        }

        public void Action(Android.Support.V4.App.DialogFragment sender, DialogSource source, string result)
        {
            // The result string is read per source; the sort and filter branches use int.Parse,
            // which throws on non-numeric text.
            switch (source)
            {
                case DialogSource.SortJobs:
                    SortCriteriaSelected = int.Parse(result);
                    SetDataSourceAndRefresh();

                    break;
                case DialogSource.FilterJobsCriteria:
                    // A different criterion discards the checked indices, since they indexed the
                    // previous criterion's items.
                    if (FilterCriteriaSelected != int.Parse(result))
                        FilterCheckedSelection = new List<int>();

                    FilterCriteriaSelected = int.Parse(result);

                    // NoFilter needs no second dialog: the selection is cleared, the list scrolls
                    // to the top and it reloads at once.
                    if (FilterCriteriaSelected == (int)JobFilterCondition.NoFilter)
                    {
                        FilterCheckedSelection = new List<int>();
                        PositionAtRecycle = 0;
                        SetDataSourceAndRefresh();
                    }

                    else
                    {
                        // For any other criterion, the criteria dialog is removed and the
                        // selection dialog is shown in the same transaction, which Show commits.
                        // The dialog receives the user and the current checked indices.
                        var filtertransaction = FragmentManager.BeginTransaction();
                        var filterCriteriaFragment = FragmentManager.FindFragmentByTag("filterCriteriaFragment");
                        if (filterCriteriaFragment != null)
                            filtertransaction.Remove(filterCriteriaFragment);

                        var jobFilterSelectionDialog = JobFilterSelectionDialog.CreateInstance(FilterCriteriaSelected, UserId, FilterCheckedSelection);
                        jobFilterSelectionDialog.SetTargetFragment(this, 0);

                        jobFilterSelectionDialog.Show(filtertransaction, "filterSelectionFragment");
                    }

                    break;
                case DialogSource.FilterJobsSelection:
                    // A result of 0 means the selection was cancelled: the criteria dialog reopens
                    // with the current criterion and nothing reloads.
                    if (int.Parse(result) == 0) //Cancelled
                    {
                        var jobFilterDialog = JobFilterDialog.CreateInstance(FilterCriteriaSelected);
                        jobFilterDialog.SetTargetFragment(this, 0);

                        jobFilterDialog.Show(FragmentManager, "filterCriteriaFragment");
                    }
                    else
                    {
                        var jobFilterSelectionDialog = sender as JobFilterSelectionDialog;
                        // The lists can only be read from a JobFilterSelectionDialog; for any
                        // other sender nothing changes.
                        if (jobFilterSelectionDialog == null) break;
                        var filtertransaction = FragmentManager.BeginTransaction();
                        var filterSelectionFragment = FragmentManager.FindFragmentByTag("filterSelectionFragment");

                        if (filterSelectionFragment != null)
                            filtertransaction.Remove(filterSelectionFragment);
                        filtertransaction.Commit();

                        //Filter out selected stuff
                        FilterSelectionItems = jobFilterSelectionDialog.FilterSelectionItems;
                        // Both lists are taken from the same dialog so the indices and items stay
                        // paired; the list then scrolls to the top and reloads.
                        FilterCheckedSelection = jobFilterSelectionDialog.FilterCheckedSelection;
                        PositionAtRecycle = 0;
                        SetDataSourceAndRefresh();
                    }

                    break;
                case DialogSource.MakePhoneCall:
                    // The dialog's result is passed straight to the call intent.
                    StartActivity(IntentFactory.MakePhoneCall(result));
                    break;
                case DialogSource.Navigate:
                    // The result is used as a post code.
                    Directions_Click(result);
                    break;
                case DialogSource.ViewJob:
                    // The selection dialog is closed before the details screen opens for
                    // SelectedJobId.
                    sender.Dismiss();
                    StartActivity(IntentFactory.JobDetailsScreen(Activity, SelectedJobId));
                    break;
            }
        }

        private void Directions_Click(string postCode)
        {
            try
            {
                // An empty or null post code shows an alert and skips the location lookup.
                if (string.IsNullOrEmpty(postCode))
                {
                    DialogManager.DisplayNeutralAlert(Activity, Resources.GetString(Resource.String.Job_InvalidPostCodeTitle), Resources.GetString(Resource.String.Job_InvalidPostCodeMessage));
                    return;
                }

                // An indeterminate dialog is shown while the location is fetched and is dismissed
                // in the continuation.
                var progress = Android.App.ProgressDialog.Show(Activity, "", Resources.GetString(Resource.String.Common_GettingLocationProgress), true);

                RalviNia.Pda.Sidekick.Common.Platform.GetLocation().ContinueWith(t =>
                    {
                        try
                        {
                            // A null location passes null latitude and longitude along with the
                            // post code; t.Result throws if the lookup task faulted, which the
                            // catch below handles.
                            var intent = IntentFactory.NavigationIntent(t.Result?.Latitude, t.Result?.Longitude, postCode);

                            StartActivity(intent);
                        }
                        catch (Exception ex)
                        {
                            Logging.SaveException(ex);
                            Toast.MakeText(Activity, Resources.GetString(Resource.String.Common_UnhandledError), ToastLength.Short).Show();
                        }

                        // Runs after the inner try/catch, so the dialog closes on either outcome.
                        if (progress != null)
                            progress.Dismiss();
                    }, TaskScheduler.FromCurrentSynchronizationContext());

            }
            catch (Exception ex)
            {
                // Covers failures that happen before the continuation runs, such as showing the
                // dialog or starting the lookup.
                Logging.SaveException(ex, $"Outlet Id: {postCode}");
                Toast.MakeText(Activity, Resources.GetString(Resource.String.Job_CouldNotLaunchMapsUnhandledError), ToastLength.Short).Show();
            }
        }
    }
}

/*
 * Hosts the AddEditPhotos layout and implements ICapturePhotos. Callers read the selected task id
 * and optional question id from the launching Intent through it and can close the screen with
 * OnFinish.
 */
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using RalviNia.Pda.Sidekick.Common;
using RalviNia.Pda.Sidekick.Common.Constants;
using Android.App;

namespace RalviNia.Pda.Sidekick.Screens
{
    [Activity(Label = "Capture Photos", Icon = "@drawable/TaskTypePhotos")]
    public class TakePhotos : FragmentActivity, ICapturePhotos
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.AddEditPhotos);

            ActionBar.SetDisplayHomeAsUpEnabled(true);
            ActionBar.SetHomeButtonEnabled(true);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }
            else
            {
                return base.OnOptionsItemSelected(item);
            }
        }

        public void OnFinish()
        {
            Finish();
        }

        /// <summary>
        /// Reads the Intent again on each call and returns 0 when no task id was passed.
        /// </summary>
        public int GetSelectedTaskId()
        {
            return Intent.GetIntExtra(IntentKeys.SelectedTaskId, 0);
        }

        /// <summary>
        /// A missing extra and an explicit zero both come back as null, so zero never reaches
        /// callers as a question id.
        /// </summary>
        public int? GetQuestionId()
        {
            int questionId = Intent.GetIntExtra(IntentKeys.QuestionId, 0);

            if (questionId != 0)
            {
                return questionId;
            }

            return null;
        }
    }
}

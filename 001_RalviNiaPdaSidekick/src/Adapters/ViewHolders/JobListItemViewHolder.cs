/*
 * Holds references to the views of a job list row, each looked up once by resource id, so an
 * adapter can keep the holder with the row and skip repeated FindViewById calls.
 */
namespace RalviNia.Pda.Sidekick.Adapters.ViewHolders
{
    using Android.Views;
    using Android.Widget;

    using RalviNia.Pda.Sidekick.Common;

    using Java.Lang;

    /// <summary>
    /// Derives from Java.Lang.Object so it can be stored in an Android View's Tag.
    /// </summary>
    public class JobListItemViewHolder : Object
    {
        #region Constructors and Destructors

        /// <summary>
        /// Leaves every field null; only the View constructor fills them.
        /// </summary>
        public JobListItemViewHolder()
        {
        }

        public JobListItemViewHolder(View parent)
        {
            // FindViewById returns null for an id that the inflated layout lacks, so each field
            // depends on the row layout defining that id.
            OutletName = parent.FindViewById<TextView>(Resource.Id.txtOutletName);
            OutletPostCode = parent.FindViewById<TextView>(Resource.Id.txtPostCode);
            ProjectAndClient = parent.FindViewById<TextView>(Resource.Id.txtProjectAndClient);
            JobId = parent.FindViewById<TextView>(Resource.Id.txtJobId);
            ScheduledDate = parent.FindViewById<TextView>(Resource.Id.txtScheduledDate);
            RequiredDate = parent.FindViewById<TextView>(Resource.Id.txtRequiredDate);
            ImgPatTest = parent.FindViewById<ImageView>(Resource.Id.imgPatTest);
            ImgSlaType = parent.FindViewById<ImageView>(Resource.Id.img_sla);
            ImgJobType = parent.FindViewById<ImageView>(Resource.Id.img_job_type);
            ImgJobStatus = parent.FindViewById<ImageView>(Resource.Id.img_job_status);
            SlaLayout = parent.FindViewById<LinearLayout>(Resource.Id.relative_sla);
        }

        #endregion

        #region Public Fields

        /// <summary>
        /// The fields are readonly, so a holder cannot be pointed at a different row after
        /// construction.
        /// </summary>
        public readonly TextView OutletName;

        public readonly TextView OutletPostCode;

        public readonly TextView ProjectAndClient;

        public readonly TextView JobId;

        public readonly TextView ScheduledDate;

        public readonly TextView RequiredDate;

        public readonly ImageView ImgPatTest;

        public readonly ImageView ImgSlaType;

        public readonly ImageView ImgJobStatus;

        public readonly ImageView ImgJobType;

        public readonly LinearLayout SlaLayout;

        #endregion
    }
}

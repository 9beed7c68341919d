/*
 * Collects a hand-drawn signature. Touches on the pad draw black lines on a white bitmap that is
 * made on the first touch. The rotate button cycles the screen orientation through four values
 * kept in the preferences and clears the drawing. Save writes the bitmap as a JPEG to a new temp
 * file and returns its path as the "path" extra with Result.Ok. Saving before anything is drawn
 * shows an error instead.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using RalviNia.Pda.Sidekick.Common;

namespace RalviNia.Pda.Sidekick.Screens
{
    /// <summary>
    /// A signature pad: the signature drawn on it is saved as an image, whose path is returned in the extra "path".
    /// The pad's orientation is kept in the preferences.
    /// </summary>
    [Activity(Label = "Signature")]
    public class TakeSignature : FragmentActivity
    {
        #region Screen Variables

        private ImageView SignaturePad { get; set; }
        /// <summary>
        /// Null until the first touch, and again after each rotation; save refuses while it is
        /// null.
        /// </summary>
        private Bitmap Signature { get; set; }
        private Canvas SignatureCanvas { get; set; }
        private Paint Pen { get; set; }
        /// <summary>
        /// Point of the previous touch event, so each move draws from there to the new point.
        /// </summary>
        private float LastX { get; set; }
        private float LastY { get; set; }

        #endregion

        #region Event Handlers

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.TakeSignature);
            // The saved orientation is applied on each create, so a recreated screen keeps the one
            // chosen by rotation.
            RequestedOrientation = DeviceOrientation(PreferenceManager.GetSignatureOrientation(this));

            Pen = new Paint { Color = Color.Black, StrokeWidth = 4 };
            SignaturePad = FindViewById<ImageView>(Resource.Id.imgSignaturePad);
            SignaturePad.Touch += SignaturePad_Touch;

            FindViewById<Button>(Resource.Id.btnRotateSignature).Click += btnRotateSignature_Click;
            FindViewById<Button>(Resource.Id.btnSaveSignature).Click += btnSaveSignature_Click;

            // Add back button to actionbar
            ActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        private void SignaturePad_Touch(object sender, View.TouchEventArgs e)
        {
            if (Signature == null)
            {
                // The bitmap is made on the first touch, when the pad has its laid-out width and
                // height, and it matches the pad in pixels.
                Signature = Bitmap.CreateBitmap(SignaturePad.Width, SignaturePad.Height, Bitmap.Config.Argb8888);
                SignatureCanvas = new Canvas(Signature);
                SignatureCanvas.DrawColor(Color.White);
                SignaturePad.SetImageBitmap(Signature);
            }

            var x = e.Event.GetX();
            var y = e.Event.GetY();
            // Only moves draw; a down event just records its point, so a new stroke doesn't join
            // the last one. Example: down at (10,10), then a move to (15,12), draws one segment
            // from (10,10) to (15,12).
            if (e.Event.Action == MotionEventActions.Move)
            {
                SignatureCanvas.DrawLine(LastX, LastY, x, y, Pen);
                SignaturePad.Invalidate();
            }

            LastX = x;
            LastY = y;
            // Marking the event handled consumes it, which Android needs on the down event to keep
            // sending the moves that follow.
            e.Handled = true;
        }

        private void btnRotateSignature_Click(object sender, EventArgs e)
        {
            // Orientation cycles 0, 1, 2, 3 and back; from 3, (3 + 1) % 4 gives 0.
            var orientation = (PreferenceManager.GetSignatureOrientation(this) + 1) % 4;
            // Saved before the orientation is requested, so a recreated activity reads the new
            // value in OnCreate.
            PreferenceManager.SaveSignatureOrientation(this, orientation);

            // The drawing is dropped, and the next touch makes a new bitmap at the pad's size at
            // that point.
            SignaturePad.SetImageBitmap(null);
            Signature = null;
            RequestedOrientation = DeviceOrientation(orientation);
        }

        private void btnSaveSignature_Click(object sender, EventArgs e)
        {
            if (Signature == null)
            {
                DialogManager.DisplayNeutralAlert(this, Resources.GetString(Resource.String.error), Resources.GetString(Resource.String.msgNoSignature));
                return;
            }

            // A new GUID gives each save its own file name in the temp directory.
            var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), string.Format("{0}.jpg", Guid.NewGuid()));
            using (var output = new FileStream(path, FileMode.Create))
            {
                // The quality setting comes from ImagingManager. The using block closes the file
                // before its path is returned.
                Signature.Compress(Bitmap.CompressFormat.Jpeg, ImagingManager.CompressionQuality, output);
            }

            var returnIntent = new Intent();
            returnIntent.PutExtra("path", path);
            SetResult(Result.Ok, returnIntent);
            Finish();
        }

        #endregion

        #region Private Methods

        private static Android.Content.PM.ScreenOrientation DeviceOrientation(int orientation)
        {
            // The stored number is cast to Common.ScreenOrientation. Any value other than the
            // three named cases, including Landscape itself, maps to landscape.
            switch ((Common.ScreenOrientation)orientation)
            {
                case Common.ScreenOrientation.Portrait:
                    return Android.Content.PM.ScreenOrientation.Portrait;
                case Common.ScreenOrientation.Landscape180:
                    return Android.Content.PM.ScreenOrientation.ReverseLandscape;
                case Common.ScreenOrientation.Portrait180:
                    return Android.Content.PM.ScreenOrientation.ReversePortrait;
                default:
                    return Android.Content.PM.ScreenOrientation.Landscape;
            }
        }

        #endregion
    }
}

/*
 * Collects a barcode answer by scanning with the ZXing mobile scanner, by typing into the answer
 * view, or by ticking a "No Barcode" box that fills in that literal text. Each successful scan
 * appends its text to what the view already holds, separated by a comma. A box toggle, a text
 * edit, a list item click and a scan each report the current answer and its validity to
 * AnswerActivity when one is attached. The scanner is created in OnAttach, so ScanOnClick depends
 * on attach having run first.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using ZXing;
using ZXing.Mobile;
using Result = ZXing.Result;

namespace RalviNia.Pda.Sidekick.Screens.Answers
{
    [Activity(Label = "Barcode Answer")]
    public class AnswerBarcode : AnswerFragmentBase, AdapterView.IOnItemClickListener
    {
        private TextView AnswerView { get; set; }
        private CheckBox NoBarcode { get; set; }
        private Button Scan { get; set; }
        private MobileBarcodeScanner Scanner { get; set; }

        /// <summary>
        /// The getter is true only when both the box and the scan button are enabled. The setter
        /// keeps the answer view disabled while "No Barcode" is ticked, even when the screen is
        /// being enabled.
        /// </summary>
        public override bool Enabled
        {
            get { return NoBarcode.Enabled && Scan.Enabled; }
            set
            {
                AnswerView.Enabled = value && !NoBarcode.Checked;
                NoBarcode.Enabled = value;
                Scan.Enabled = value;
            }
        }

        /// <summary>
        /// Hides the soft keyboard bound to the answer view's window as the fragment leaves its
        /// activity.
        /// </summary>
        public override void OnDetach()
        {
            base.OnDetach();

            var inputManager = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
            inputManager.HideSoftInputFromWindow(AnswerView.WindowToken, HideSoftInputFlags.None);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.screen_answerBarcode, container, false);
            
            AnswerView = view.FindViewById<TextView>(Resource.Id.AnswerText);
            NoBarcode = view.FindViewById<CheckBox>(Resource.Id.NoBarcode);
            Scan = view.FindViewById<Button>(Resource.Id.ScanButton);

            // Ticking the box writes "No Barcode" and locks the view. Unticking clears the text,
            // so any earlier scans or typing are lost.
            NoBarcode.CheckedChange += delegate
            {
                AnswerView.Text = NoBarcode.Checked ? "No Barcode" : string.Empty;
                AnswerView.Enabled = !NoBarcode.Checked;

                NotifyParentOfAnswerChange();
            };

            Scan.Click += ScanOnClick;

            AnswerView.TextChanged += AnswerOnTextChanged;

            return view;
        }

        public override void OnAttach(Context activity)
        {
            base.OnAttach(activity);

            Scanner = new MobileBarcodeScanner();
        }

        /// <summary>
        /// The overlay texts are reapplied from resources on every click. The awaited Scan returns
        /// null when no barcode is read.
        /// </summary>
        private async void ScanOnClick(object sender, EventArgs eventArgs)
        {           
            Scanner.UseCustomOverlay = false;
            Scanner.TopText = Resources.GetString(Resource.String.lblBarcodeOverlayTopText);
            Scanner.BottomText = Resources.GetString(Resource.String.lblBarcodeOverlayBottomText);
            Scanner.FlashButtonText = Resources.GetString(Resource.String.lblBarcodeOverlayFlash);

            var result = await Scanner.Scan();
            HandleScanResult(result);
        }
               
        private void HandleScanResult(Result result)
        {
            // A cancelled scan or an empty read leaves the answer as it was.
            if (result == null || string.IsNullOrEmpty(result.Text)) return;

            // Unticking comes first because it fires the CheckedChange handler, which clears the
            // view. With text "ABC", scanning "DEF" gives "ABC, DEF". With the box ticked, the
            // view is cleared first, so it becomes just "DEF".
            Activity.RunOnUiThread(() =>
            {               
                NoBarcode.Checked = false;
                AnswerView.Text = string.IsNullOrEmpty(AnswerView.Text) ? result.Text : $"{AnswerView.Text}, {result.Text}";

                if (this.AnswerActivity != null)
                {
                    this.AnswerActivity.AnswerChanged(Answer, IsValidAnswer);
                }
            });
        }
        
        private void AnswerOnTextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            NotifyParentOfAnswerChange();

        }
      
        /// <summary>
        /// The getter trims, so whitespace-only text counts as empty. Setting Checked fires the
        /// CheckedChange handler, which overwrites the text, so the value is assigned afterwards to
        /// restore it.
        /// </summary>
        protected override string AnswerValue
        {
            get { return AnswerView.Text.Trim(); }
            set
            {
                NoBarcode.Checked = value == "No Barcode";
                AnswerView.Text = value;
                AnswerView.Enabled = !NoBarcode.Checked;
            }
        }

        /// <summary>
        /// Valid when the trimmed text is non-empty or the box is ticked.
        /// </summary>
        public override bool IsValidAnswer { get { return !string.IsNullOrEmpty(AnswerValue) || NoBarcode.Checked; } }
        
        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            NotifyParentOfAnswerChange();
        }

        private void NotifyParentOfAnswerChange()
        {
            if (this.AnswerActivity != null)
            {
                this.AnswerActivity.AnswerChanged(Answer, IsValidAnswer);
            }
        }

        /// <summary>
        /// Hides the keyboard, using the answer view as the anchor.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            
            HideKeyboard(AnswerView);
        }
    }
}

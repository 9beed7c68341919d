// Stand-in for Mono.Android's simple widgets and layouts: ImageView (the drawable or bitmap it
// shows), ProgressBar, the layout containers, the date and time pickers, and Toast (kept on
// the device so the console can list them).
using System;
using Android.Content;
using Android.Emulator;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation
    {
        /// <summary>
        /// Only Vertical is defined; Android also has Horizontal as 0, the value an unset
        /// Orientation holds here.
        /// </summary>
        Vertical = 1
    }

    public enum ToastLength
    {
        Short = 0
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }

        public Drawable Drawable { get; private set; }

        public void SetImageResource(int resId) => Drawable = new Drawable { Name = Device.Resources.NameOf(resId) };

        public void SetImageBitmap(Bitmap bm) => Drawable = bm == null ? null : new BitmapDrawable(bm);
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }

        public Orientation Orientation { get; set; }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
    }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { }

        public int Year { get; private set; }

        public int Month { get; private set; }

        public int DayOfMonth { get; private set; }

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            Year = year;
            Month = month;
            DayOfMonth = dayOfMonth;
        }

        public override string ToString() => string.Format("{0:0000}-{1:00}-{2:00}", Year, Month + 1, DayOfMonth);
    }

    public class TimePicker : FrameLayout
    {
        public TimePicker(Context context) : base(context) { }

        public int Hour { get; set; }

        public int Minute { get; set; }

        public override string ToString() => string.Format("{0:00}:{1:00}", Hour, Minute);
    }

    public class Toast : Java.Lang.Object
    {
        private readonly string text;

        private Toast(string text) { this.text = text; }

        /// <summary>
        /// Context and duration are ignored, and Show only records the text on the device instead
        /// of drawing it.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => Device.AddToast(text);
    }
}

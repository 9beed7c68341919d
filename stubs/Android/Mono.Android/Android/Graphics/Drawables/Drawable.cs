// Stand-in for Mono.Android's Android.Graphics.Drawables: what an ImageView shows, either a
// drawable resource (kept by name) or a bitmap.
namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        internal string Name { get; set; }

        public override string ToString() => Name ?? GetType().Name;
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }

        public Bitmap Bitmap { get; }

        public override string ToString() => Bitmap == null || Bitmap.IsRecycled ? "bitmap (recycled)" : string.Format("bitmap {0}x{1}", Bitmap.Width, Bitmap.Height);
    }
}

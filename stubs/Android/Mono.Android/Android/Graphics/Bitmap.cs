// Stand-in for Mono.Android's Android.Graphics: bitmaps decoded, rotated, scaled and
// compressed for real (through SkiaSharp), the matrix that rotates them, and colours.
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(SKBitmap image) { Image = image; }

        internal SKBitmap Image { get; private set; }

        /// <summary>
        /// After Recycle this reads 0, and Height does too; Android keeps returning the old size.
        /// </summary>
        public int Width => Image?.Width ?? 0;

        public int Height => Image?.Height ?? 0;

        internal bool IsRecycled => Image == null;

        public void Recycle()
        {
            Image?.Dispose();
            Image = null;
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            using (var image = SKImage.FromBitmap(Image))
            using (var data = image.Encode(format.Format, quality))
            {
                if (data == null) return false;
                data.SaveTo(stream);
                return true;
            }
        }

        /// <summary>
        /// The config is ignored, so the bitmap takes SkiaSharp's default colour type; Android
        /// allocates it with the config given.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(new SKBitmap(width, height));

        /// <summary>
        /// There is no range check here, while Android throws IllegalArgumentException when the
        /// region reaches past the source. A new bitmap is always made here, even for the whole
        /// source with no matrix, a case in which Android can hand back the source itself.
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            var matrix = m?.Value ?? SKMatrix.Identity;
            var bounds = matrix.MapRect(new SKRect(0, 0, width, height));
            var result = new SKBitmap((int)Math.Round(bounds.Width), (int)Math.Round(bounds.Height));
            using (var canvas = new SKCanvas(result))
            using (var image = SKImage.FromBitmap(source.Image))
            {
                canvas.Translate(-bounds.Left, -bounds.Top);
                canvas.Concat(in matrix);
                canvas.DrawImage(image, new SKRect(x, y, x + width, y + height), new SKRect(0, 0, width, height), Sampling(filter));
            }
            return new Bitmap(result);
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            return new Bitmap(src.Image.Resize(new SKImageInfo(dstWidth, dstHeight), Sampling(filter)));
        }

        private static SKSamplingOptions Sampling(bool filter) => filter ? new SKSamplingOptions(SKFilterMode.Linear) : new SKSamplingOptions(SKFilterMode.Nearest);

        public sealed class Config : Java.Lang.Object
        {
            public static readonly Config Argb8888 = new Config();

            private Config() { }
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            public static readonly CompressFormat Jpeg = new CompressFormat(SKEncodedImageFormat.Jpeg);

            private CompressFormat(SKEncodedImageFormat format) { Format = format; }

            internal SKEncodedImageFormat Format { get; }
        }
    }

    public class BitmapFactory : Java.Lang.Object
    {
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            if (!File.Exists(pathName)) return null;
            using (var codec = SKCodec.Create(pathName))
            {
                if (codec == null) return null;
                if (opts != null && opts.InJustDecodeBounds)
                {
                    opts.OutWidth = codec.Info.Width;
                    opts.OutHeight = codec.Info.Height;
                    return null;
                }
                var image = SKBitmap.Decode(codec);
                var sample = 1;
                while (opts != null && sample * 2 <= opts.InSampleSize) sample *= 2;
                if (sample > 1)
                {
                    var scaled = image.Resize(new SKImageInfo(Math.Max(1, image.Width / sample), Math.Max(1, image.Height / sample)), new SKSamplingOptions(SKFilterMode.Linear));
                    image.Dispose();
                    image = scaled;
                }
                if (opts != null)
                {
                    opts.OutWidth = image.Width;
                    opts.OutHeight = image.Height;
                }
                return new Bitmap(image);
            }
        }

        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }

            public int InSampleSize { get; set; }

            public int OutWidth { get; set; }

            public int OutHeight { get; set; }
        }
    }

    public class Matrix : Java.Lang.Object
    {
        internal SKMatrix Value { get; private set; } = SKMatrix.Identity;

        public bool PostRotate(float degrees)
        {
            Value = Value.PostConcat(SKMatrix.CreateRotationDegrees(degrees));
            return true;
        }
    }

    public class Paint : Java.Lang.Object
    {
        public Color Color { get; set; } = Color.Black;

        public float StrokeWidth { get; set; }
    }

    // Draws on a bitmap.
    public class Canvas : Java.Lang.Object
    {
        private readonly SKCanvas canvas;

        public Canvas(Bitmap bitmap) { canvas = new SKCanvas(bitmap.Image); }

        public void DrawColor(Color color) => canvas.Clear(ToSkia(color));

        public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint)
        {
            using (var skPaint = new SKPaint { Color = ToSkia(paint.Color), StrokeWidth = paint.StrokeWidth, IsAntialias = true, Style = SKPaintStyle.Stroke })
                canvas.DrawLine(startX, startY, stopX, stopY, skPaint);
            canvas.Flush();
        }

        private static SKColor ToSkia(Color color) => new SKColor(color.R, color.G, color.B, color.A);
    }

    public struct Color
    {
        public Color(int r, int g, int b, int a = 255)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public static Color Black => new Color(0, 0, 0);
        public static Color White => new Color(255, 255, 255);
        public static Color DarkGreen => new Color(0, 100, 0);

        /// <summary>
        /// Only hex of 6 or 8 digits is read, with or without '#'. Android needs the '#' and also
        /// takes colour names such as "red", which fail here with a FormatException from Convert.
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            var hex = colorString.TrimStart('#');
            var v = Convert.ToUInt32(hex, 16);
            if (hex.Length == 6) v |= 0xff000000;
            else if (hex.Length != 8) throw new ArgumentException("Unknown color", nameof(colorString));
            return new Color((int)(v >> 16) & 0xff, (int)(v >> 8) & 0xff, (int)v & 0xff, (int)(v >> 24));
        }

        public override string ToString() => string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
    }
}

// Stand-in for Xamarin.Mobile's Xamarin.Media: the camera screen takes the picture file the
// device console hands in ("photo FILE"), stores it where the options say (under the device's
// external storage Pictures folder) and returns its Uri as the "path" extra; Back cancels.
using System.IO;
using Android.App;
using Android.Content;
using Android.Emulator;

namespace Xamarin.Media
{
    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }

        public string Name { get; set; }
    }

    public class MediaPicker
    {
        private readonly Context context;

        public MediaPicker(Context context) { this.context = context; }

        public bool IsCameraAvailable => true;

        public Intent GetTakePhotoUI(StoreCameraMediaOptions options)
        {
            var intent = new Intent(context, typeof(MediaPickerActivity));
            intent.PutExtra("directory", options.Directory ?? string.Empty);
            intent.PutExtra("name", options.Name ?? "photo.jpg");
            return intent;
        }
    }

    public class MediaPickerActivity : Activity
    {
        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState) => Title = "Camera";

        internal void TakePhoto(string file)
        {
            var folder = Path.Combine(global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryPictures).Path, Intent.GetStringExtra("directory"));
            var target = Device.UniqueFile(folder, Intent.GetStringExtra("name"));
            File.Copy(file, target);
            SetResult(Result.Ok, new Intent().PutExtra("path", global::Android.Net.Uri.FromFile(new Java.IO.File(target))));
            Finish();
        }
    }
}

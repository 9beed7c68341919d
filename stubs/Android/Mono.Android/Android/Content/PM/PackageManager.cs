// Stand-in for Mono.Android's Android.Content.PM: the package manager, answering for this app
// only (name and version from its Properties/AndroidManifest.xml); no other app is installed.
using System;
using Android.Emulator;

namespace Android.Content.PM
{
    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 1
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        ReverseLandscape = 8,
        ReversePortrait = 9
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; internal set; }

        public int VersionCode { get; internal set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        internal PackageManager() { }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Device.PackageName) throw new NameNotFoundException(packageName);
            return new PackageInfo { VersionName = Device.VersionName, VersionCode = Device.VersionCode };
        }

        public Intent GetLaunchIntentForPackage(string packageName)
        {
            if (packageName != Device.PackageName) return null;
            // Android also adds the launcher category to this intent, which this stub does not.
            return new Intent(Device.Application, Device.MainLauncherType).SetAction(Intent.ActionMain).AddFlags(ActivityFlags.NewTask);
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}

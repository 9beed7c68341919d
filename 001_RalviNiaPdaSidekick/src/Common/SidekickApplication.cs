/*
 * Application class created by the Android runtime before any activity. Its constructor
 * initialises the barcode scanner and records the package version name for Logging, or a fixed
 * error text if that lookup fails. It also routes unhandled exceptions to Logging.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using ZXing.Mobile;

namespace RalviNia.Pda.Sidekick.Common
{
    [Application]
    public class SidekickApplication : Application
    {
        public SidekickApplication(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
            // Initialize ZXing.Net.Mobile
            MobileBarcodeScanner.Initialize(this);

            try
            {
                Logging.Version = PackageManager.GetPackageInfo(PackageName, 0).VersionName;
            }
            catch (Exception)
            {
                Logging.Version = "Error Occurred";
            }
            
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        public override void OnCreate()
        {
            base.OnCreate();
        }

        /// <summary>
        /// Casts the exception object to Exception and logs it with an Unhandled Exception tag.
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Logging.SaveException((Exception)e.ExceptionObject, "Unhandled Exception");
        }
    }
}

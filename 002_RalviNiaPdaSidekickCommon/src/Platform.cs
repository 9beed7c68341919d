using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Telephony;
using System;
using System.Threading.Tasks;

namespace RalviNia.Pda.Sidekick.Common
{
	/// <summary>
	/// Information from the device the application runs on.
	/// </summary>
	public static class Platform
	{
		/// <summary>
		/// Finds the device's last known position.
		/// </summary>
		/// <returns>The position, or null when the device has none</returns>
		public static Task<GeoLocationResult> GetLocation()
		{
			// Runs on the thread pool, so callers can await it without blocking the UI thread.
			return Task.Run(() =>
			{
				try
				{
					var manager = (LocationManager)Application.Context.GetSystemService(Context.LocationService);
					// Only the GPS provider is read. The position may be stale, because no new fix
					// is requested.
					var location = manager.GetLastKnownLocation(LocationManager.GpsProvider);
					if (location == null)
					{
						return null;
					}

					return new GeoLocationResult { Latitude = location.Latitude, Longitude = location.Longitude, Accuracy = location.Accuracy };
				}
				catch (Exception ex)
				{
					// Failures are logged and returned as null, so callers cannot tell an error
					// from a device with no known position.
					Logging.SaveException(ex);
					return null;
				}
			});
		}

		/// <summary>
		/// Describes the device and the software running on it.
		/// </summary>
		public static PhoneInformation GetPhoneInformation()
		{
			var telephony = (TelephonyManager)Application.Context.GetSystemService(Context.TelephonyService);

			return new PhoneInformation
			{
				Manufacturer = Build.Manufacturer,
				Model = Build.Model,
				IMEI = telephony.DeviceId,
				IMSI = telephony.SubscriberId,
				PhoneNumber = telephony.Line1Number,
				DeviceName = Build.Model,
				SoftwareName = "Sidekick",
				SoftwareVersion = VersionInformation(),
				OperatingSystemVersion = Conversion.StringToVersion(Build.VERSION.Release)
			};
		}

		/// <summary>
		/// The version of the application.
		/// </summary>
		public static Version VersionInformation()
		{
			// A missing Logging.Version is passed as an empty string rather than null.
			return Conversion.StringToVersion(Logging.Version ?? string.Empty);
		}

		/// <summary>
		/// Whether the value is a whole number.
		/// </summary>
		public static bool IsNumeric(string value)
		{
			int number;
			// Null, decimals and values outside the int range all give false. Parsing uses the
			// current culture.
			return int.TryParse(value, out number);
		}
	}
}

/*
 * Plain holder for a handset's identity values and its software and operating system versions,
 * with no logic; any property may be null.
 */
using System;

namespace RalviNia.Pda.Sidekick.Common
{
	public class PhoneInformation
	{
		public string Manufacturer { get; set; }
		public string Model { get; set; }
		public string IMEI { get; set; }
		public string IMSI { get; set; }
		public string PhoneNumber { get; set; }
		public string DeviceName { get; set; }
		public string SoftwareName { get; set; }
		public Version SoftwareVersion { get; set; }
		public Version OperatingSystemVersion { get; set; }
	}
}

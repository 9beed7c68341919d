namespace RalviNia.Pda.Sidekick.Common
{
	/// <summary>
	/// A position of the device.
	/// </summary>
	public class GeoLocationResult
	{
		/// <summary>
		/// The moments at which the device's position is recorded.
		/// </summary>
		public enum LocationTypes
		{
			/// <summary>
			/// Values start at 1, so 0 is no defined location type.
			/// </summary>
			JobStart = 1,
			JobComplete = 2,
			OnStarS = 3
		}

		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public double Accuracy { get; set; }
	}
}

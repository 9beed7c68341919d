// Stand-in for Mono.Android's Android.Locations: the device's last known position, taken from
// the device's settings file (Latitude, Longitude, Accuracy) or set by the console; none until
// one is given.
namespace Android.Locations
{
    public class Location : Java.Lang.Object
    {
        public double Latitude { get; internal set; }

        public double Longitude { get; internal set; }

        public float Accuracy { get; internal set; }
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";

        private Location last;

        internal LocationManager() { }

        public Location GetLastKnownLocation(string provider) => last;

        internal void SetLocation(double latitude, double longitude, float accuracy) =>
            last = new Location { Latitude = latitude, Longitude = longitude, Accuracy = accuracy };
    }
}

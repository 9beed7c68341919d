// Stand-in for Mono.Android's Android.Locations: the device's position, taken from the
// device's settings file (Latitude, Longitude, Accuracy) or set by the console; no fix
// until one is given.
using System.Collections.Generic;
using Android.Emulator;
using Android.OS;

namespace Android.Locations
{
    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);

        void OnProviderDisabled(string provider);

        void OnProviderEnabled(string provider);

        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }

        public string Provider { get; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public float Accuracy { get; set; }

        public long Time { get; set; }
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        private readonly List<ILocationListener> listeners = new List<ILocationListener>();
        private Location last;

        internal LocationManager() { }

        public bool IsProviderEnabled(string provider) => true;

        public Location GetLastKnownLocation(string provider) => last;

        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            listeners.Add(listener);
            if (last != null) Device.Post(() => listener.OnLocationChanged(last));
        }

        public void RemoveUpdates(ILocationListener listener) => listeners.Remove(listener);

        internal void SetLocation(double latitude, double longitude, float accuracy)
        {
            last = new Location(GpsProvider) { Latitude = latitude, Longitude = longitude, Accuracy = accuracy, Time = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
            foreach (var listener in listeners.ToArray()) listener.OnLocationChanged(last);
        }
    }
}

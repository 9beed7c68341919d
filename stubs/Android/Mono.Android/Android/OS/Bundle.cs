// Stand-in for Mono.Android's Android.OS: Bundle (keyed values handed between screens),
// the Parcelable/Binder markers, external storage and the device clock.
using System.Collections.Generic;
using Android.Emulator;

namespace Android.OS
{
    public interface IParcelable { }

    public interface IBinder { }

    public class Bundle : Java.Lang.Object, IParcelable
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Bundle() { }

        public Bundle(Bundle other)
        {
            if (other != null) PutAll(other);
        }

        public bool ContainsKey(string key) => values.ContainsKey(key);

        public void Remove(string key) => values.Remove(key);

        public void PutAll(Bundle other)
        {
            foreach (var kv in other.values) values[kv.Key] = kv.Value;
        }

        private T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public void PutInt(string key, int value) => values[key] = value;
        public void PutBoolean(string key, bool value) => values[key] = value;
        public void PutString(string key, string value) => values[key] = value;
        public void PutStringArray(string key, string[] value) => values[key] = value;
        public void PutIntArray(string key, int[] value) => values[key] = value;
        public void PutParcelable(string key, IParcelable value) => values[key] = value;

        public int GetInt(string key) => Get(key, 0);
        public int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public bool GetBoolean(string key, bool defaultValue) => Get(key, defaultValue);
        public string GetString(string key) => Get<string>(key, null);
        public string[] GetStringArray(string key) => Get<string[]>(key, null);
        public int[] GetIntArray(string key) => Get<int[]>(key, null);
        public IParcelable GetParcelable(string key) => Get<IParcelable>(key, null);

        internal ICollection<string> Keys => values.Keys;
    }

    public static class Environment
    {
        public const string MediaMounted = "mounted";
        public const string MediaUnmounted = "unmounted";
        public const string DirectoryPictures = "Pictures";

        /// <summary>
        /// Only "mounted" or "unmounted" comes back here, while Android can also report other
        /// states, such as "shared" or "removed".
        /// </summary>
        public static string ExternalStorageState => Device.ExternalStorageMounted ? MediaMounted : MediaUnmounted;

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(System.IO.Path.Combine(Device.ExternalStoragePath, type));
    }

    public static class SystemClock
    {
        /// <summary>
        /// Counts milliseconds since this host machine started, not since the emulated device
        /// booted as Android's clock does.
        /// </summary>
        public static long ElapsedRealtime() => System.Environment.TickCount64;
    }
}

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

        public int Size() => values.Count;

        public bool IsEmpty => values.Count == 0;

        public ICollection<string> KeySet() => values.Keys;

        public bool ContainsKey(string key) => values.ContainsKey(key);

        public void Remove(string key) => values.Remove(key);

        public void Clear() => values.Clear();

        public void PutAll(Bundle other)
        {
            foreach (var kv in other.values) values[kv.Key] = kv.Value;
        }

        public object Get(string key) => values.TryGetValue(key, out var v) ? v : null;

        private T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public void PutInt(string key, int value) => values[key] = value;
        public void PutLong(string key, long value) => values[key] = value;
        public void PutBoolean(string key, bool value) => values[key] = value;
        public void PutString(string key, string value) => values[key] = value;
        public void PutStringArray(string key, string[] value) => values[key] = value;
        public void PutIntArray(string key, int[] value) => values[key] = value;
        public void PutParcelable(string key, IParcelable value) => values[key] = value;

        public int GetInt(string key) => Get(key, 0);
        public int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public long GetLong(string key) => Get(key, 0L);
        public long GetLong(string key, long defaultValue) => Get(key, defaultValue);
        public bool GetBoolean(string key) => Get(key, false);
        public bool GetBoolean(string key, bool defaultValue) => Get(key, defaultValue);
        public string GetString(string key) => Get<string>(key, null);
        public string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public string[] GetStringArray(string key) => Get<string[]>(key, null);
        public int[] GetIntArray(string key) => Get<int[]>(key, null);
        public IParcelable GetParcelable(string key) => Get<IParcelable>(key, null);

        public override string ToString() => "Bundle[" + string.Join(", ", values.Keys) + "]";
    }

    public static class Environment
    {
        public const string MediaMounted = "mounted";
        public const string MediaUnmounted = "unmounted";
        public const string DirectoryPictures = "Pictures";

        public static string ExternalStorageState => Device.ExternalStorageMounted ? MediaMounted : MediaUnmounted;

        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Device.ExternalStoragePath);

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(System.IO.Path.Combine(Device.ExternalStoragePath, type));
    }

    public static class SystemClock
    {
        public static long ElapsedRealtime() => System.Environment.TickCount64;
    }
}

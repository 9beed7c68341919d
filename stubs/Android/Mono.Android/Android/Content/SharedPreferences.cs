// Stand-in for Mono.Android's ISharedPreferences: named settings kept in a file
// (shared_prefs/NAME.xml) in the device's data folder, as Android keeps them.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Emulator;

namespace Android.Content
{
    public interface ISharedPreferences
    {
        bool Contains(string key);

        int GetInt(string key, int defValue);

        long GetLong(string key, long defValue);

        bool GetBoolean(string key, bool defValue);

        string GetString(string key, string defValue);

        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutInt(string key, int value);

        ISharedPreferencesEditor PutLong(string key, long value);

        ISharedPreferencesEditor PutBoolean(string key, bool value);

        ISharedPreferencesEditor PutString(string key, string value);

        ISharedPreferencesEditor Remove(string key);

        ISharedPreferencesEditor Clear();

        bool Commit();

        void Apply();
    }

    internal sealed class SharedPreferences : ISharedPreferences
    {
        private static readonly Dictionary<string, SharedPreferences> Opened = new Dictionary<string, SharedPreferences>();

        private readonly string file;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        private SharedPreferences(string file)
        {
            this.file = file;
            if (!File.Exists(file)) return;
            foreach (var e in XDocument.Load(file).Root.Elements())
            {
                var key = (string)e.Attribute("name");
                switch (e.Name.LocalName)
                {
                    case "int": values[key] = (int)e.Attribute("value"); break;
                    case "long": values[key] = (long)e.Attribute("value"); break;
                    case "boolean": values[key] = (bool)e.Attribute("value"); break;
                    default: values[key] = e.Value; break;
                }
            }
        }

        public static SharedPreferences Get(string name)
        {
            lock (Opened)
            {
                var file = Path.Combine(Device.DataDirectory, "shared_prefs", name + ".xml");
                if (!Opened.TryGetValue(file, out var prefs)) Opened[file] = prefs = new SharedPreferences(file);
                return prefs;
            }
        }

        internal static void Forget()
        {
            lock (Opened) Opened.Clear();
        }

        public bool Contains(string key) { lock (values) return values.ContainsKey(key); }

        private T Read<T>(string key, T defValue)
        {
            lock (values) return values.TryGetValue(key, out var v) && v is T t ? t : defValue;
        }

        public int GetInt(string key, int defValue) => Read(key, defValue);

        public long GetLong(string key, long defValue) => Read(key, defValue);

        public bool GetBoolean(string key, bool defValue) => Read(key, defValue);

        public string GetString(string key, string defValue) => Read(key, defValue);

        public ISharedPreferencesEditor Edit() => new Editor(this);

        private void Save()
        {
            var root = new XElement("map", values.OrderBy(kv => kv.Key).Select(kv =>
            {
                switch (kv.Value)
                {
                    case int i: return new XElement("int", new XAttribute("name", kv.Key), new XAttribute("value", i));
                    case long l: return new XElement("long", new XAttribute("name", kv.Key), new XAttribute("value", l));
                    case bool b: return new XElement("boolean", new XAttribute("name", kv.Key), new XAttribute("value", b));
                    default: return new XElement("string", new XAttribute("name", kv.Key), kv.Value);
                }
            }));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            new XDocument(root).Save(file);
        }

        private sealed class Editor : ISharedPreferencesEditor
        {
            private readonly SharedPreferences owner;
            private readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            private bool clear;

            public Editor(SharedPreferences owner) { this.owner = owner; }

            private ISharedPreferencesEditor Put(string key, object value) { changes[key] = value; return this; }

            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);

            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);

            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);

            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);

            public ISharedPreferencesEditor Remove(string key) => Put(key, null);

            public ISharedPreferencesEditor Clear() { clear = true; return this; }

            public bool Commit()
            {
                lock (owner.values)
                {
                    if (clear) owner.values.Clear();
                    foreach (var kv in changes)
                    {
                        if (kv.Value == null) owner.values.Remove(kv.Key);
                        else owner.values[kv.Key] = kv.Value;
                    }
                    owner.Save();
                }
                return true;
            }

            public void Apply() => Commit();
        }
    }
}

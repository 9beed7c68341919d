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
        int GetInt(string key, int defValue);

        string GetString(string key, string defValue);

        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutInt(string key, int value);

        ISharedPreferencesEditor PutString(string key, string value);

        bool Commit();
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
                values[(string)e.Attribute("name")] = e.Name.LocalName == "int" ? (object)(int)e.Attribute("value") : e.Value;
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

        private T Read<T>(string key, T defValue)
        {
            // A stored value of another type gives the default here, where Android throws a
            // ClassCastException.
            lock (values) return values.TryGetValue(key, out var v) && v is T t ? t : defValue;
        }

        public int GetInt(string key, int defValue) => Read(key, defValue);

        public string GetString(string key, string defValue) => Read(key, defValue);

        public ISharedPreferencesEditor Edit() => new Editor(this);

        private sealed class Editor : ISharedPreferencesEditor
        {
            private readonly SharedPreferences owner;
            private readonly Dictionary<string, object> changes = new Dictionary<string, object>();

            public Editor(SharedPreferences owner) { this.owner = owner; }

            public ISharedPreferencesEditor PutInt(string key, int value) { changes[key] = value; return this; }

            public ISharedPreferencesEditor PutString(string key, string value) { changes[key] = value; return this; }

            public bool Commit()
            {
                lock (owner.values)
                {
                    foreach (var kv in changes) owner.values[kv.Key] = kv.Value;
                    var root = new XElement("map", owner.values.OrderBy(kv => kv.Key).Select(kv => kv.Value is int i
                        ? new XElement("int", new XAttribute("name", kv.Key), new XAttribute("value", i))
                        : new XElement("string", new XAttribute("name", kv.Key), kv.Value)));
                    Directory.CreateDirectory(Path.GetDirectoryName(owner.file));
                    new XDocument(root).Save(owner.file);
                }
                // Commit returns true whenever it returns: a failed write throws, where Android's
                // commit returns false.
                return true;
            }
        }
    }
}

// Stand-in for Mono.Android's Android.Content.Res.Resources: strings and identifiers read from
// the app's Resources/ folder (copied beside the app's assembly), with ids and names paired
// through the app's generated Resource class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        private readonly Dictionary<int, string> names = new Dictionary<int, string>();
        private readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        internal Resources(Assembly app, string directory)
        {
            Directory = directory;
            AddIds(typeof(Android.Resource), "android:");
            var resource = app?.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Id") != null);
            if (resource != null) AddIds(resource, "");
            // Only the unqualified values folder is read, with no language or configuration
            // variants. Only string elements are loaded, so arrays and plurals are missing.
            var values = Path.Combine(directory, "values");
            if (!System.IO.Directory.Exists(values)) return;
            foreach (var file in System.IO.Directory.GetFiles(values, "*.xml"))
            {
                foreach (var e in XDocument.Load(file).Root.Elements("string"))
                    strings[(string)e.Attribute("name")] = Unescape(e.Value);
            }
        }

        internal string Directory { get; }

        public string GetString(int id) => ResolveText(strings.TryGetValue(Name(id), out var s) ? s : throw new NotFoundException(id));

        public int GetIdentifier(string name, string defType, string defPackage)
        {
            var colon = name.IndexOf(':');
            // The "android:" package prefix is dropped, so a framework name is looked up among the
            // app's own ids, where Android would return the framework's id.
            if (colon >= 0) name = name.Substring(colon + 1);
            var slash = name.IndexOf('/');
            if (slash >= 0) { defType = name.Substring(0, slash); name = name.Substring(slash + 1); }
            return ids.TryGetValue(defType + "/" + name, out var id) ? id : 0;
        }

        internal string NameOf(int id) => names.TryGetValue(id, out var name) ? name : null;

        // Id for "@+id/x", "@id/x", "@android:id/x".
        internal int IdFor(string reference) => ids[reference.TrimStart('@').Replace("+", "")];

        // Text of an attribute: "@string/x" read from values, anything else as written.
        internal string ResolveText(string text)
        {
            if (text != null && text.StartsWith("@string/") && strings.TryGetValue(text.Substring(8), out var s)) return ResolveText(s);
            return text;
        }

        internal string FindFile(string folder, int id)
        {
            var name = Name(id);
            var dir = Path.Combine(Directory, folder);
            var file = System.IO.Directory.Exists(dir)
                ? System.IO.Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                : null;
            return file ?? throw new NotFoundException(id, folder + "/" + name);
        }

        private string Name(int id) => NameOf(id) ?? throw new NotFoundException(id);

        private void AddIds(Type resource, string prefix)
        {
            foreach (var nested in resource.GetNestedTypes())
            {
                var type = nested.Name.ToLowerInvariant();
                foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    var name = prefix.Length == 0 ? field.Name : SnakeCase(field.Name);
                    var id = (int)field.GetValue(null);
                    ids[prefix + type + "/" + name] = id;
                    names[id] = name;
                }
            }
        }

        private static string SnakeCase(string name)
        {
            var sb = new StringBuilder();
            for (var i = 0; i < name.Length; i++)
            {
                if (i > 0 && char.IsUpper(name[i])) sb.Append('_');
                sb.Append(char.ToLowerInvariant(name[i]));
            }
            return sb.ToString();
        }

        private static string Unescape(string value)
        {
            value = value.Trim();
            if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"') value = value.Substring(1, value.Length - 2);
            return value.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\@", "@");
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(int id, string name = null)
                : base(string.Format("Resource ID #0x{0:x}{1}", id, name == null ? "" : " (" + name + ")")) { }
        }
    }

    public class Configuration : Java.Lang.Object
    {
    }
}

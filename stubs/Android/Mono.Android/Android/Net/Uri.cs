// Stand-in for Mono.Android's Android.Net.Uri: a parsed URI ("file://…", "tel:…", "geo:…").
namespace Android.Net
{
    public class Uri : Java.Lang.Object, OS.IParcelable
    {
        private readonly string text;

        private Uri(string text) { this.text = text; }

        /// <summary>
        /// Parse accepts null here, unlike Android's Uri.parse, which throws; this stub fails only
        /// later, when Path or Scheme is read.
        /// </summary>
        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(System.IO.Path.GetFullPath(file.Path)).AbsoluteUri);

        private string Scheme
        {
            get
            {
                var colon = text.IndexOf(':');
                var slash = text.IndexOf('/');
                return colon > 0 && (slash < 0 || colon < slash) ? text.Substring(0, colon) : null;
            }
        }

        // Hierarchical URIs ("scheme://host/path") have a path; opaque ones ("tel:123") have none.
        public string Path
        {
            get
            {
                if (Scheme == null) return text;
                if (!text.Substring(Scheme.Length + 1).StartsWith("/")) return null;
                return System.Uri.TryCreate(text, System.UriKind.Absolute, out var u) ? System.Uri.UnescapeDataString(u.AbsolutePath) : null;
            }
        }

        public override string ToString() => text;
    }
}

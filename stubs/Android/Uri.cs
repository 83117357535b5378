// Stand-in for Mono.Android's Android.Net.Uri: a URI string; a file's URI (file://, or a FileProvider's content URI) keeps the file it names.
namespace Android.Net
{
    public class Uri
    {
        readonly string text;

        /// <summary>The file on this phone the URI stands for, or null (a web address).</summary>
        internal string LocalPath;

        internal Uri(string text, string localPath) { this.text = text; LocalPath = localPath; }

        public static Uri Parse(string uriString)
        {
            var local = uriString.StartsWith("file:") ? new System.Uri(uriString).LocalPath : null;
            return new Uri(uriString, local);
        }

        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri, file.AbsolutePath);

        public override string ToString() => text;
    }
}

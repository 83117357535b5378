// Stand-in device (part): what the library stand-ins (Browser, Clipboard, Plugin.Media, ISave, ...) hand to the
// stand-in device: one printed line each, and the file the camera or gallery gives next.
using System;
using System.IO;

namespace Stubs.Device
{
    public static class DeviceOutput
    {
        /// <summary>Where the device prints its lines (the console, or a test's recorder).</summary>
        public static Action<string> Print = Console.WriteLine;

        /// <summary>The file the camera or gallery returns next (`photo PATH`); null gives a blank placeholder.</summary>
        public static string NextPhoto;

        public static void OpenedUri(string uri) => Print("[open-url] " + uri);

        public static void OpenedFile(string path) => Print("[open-file] " + path);

        public static void CopiedToClipboard(string text) => Print("[clipboard] " + text);

        /// <summary>A photo taken or picked: the file set by `photo PATH`, else a blank placeholder image.</summary>
        public static string TakePhoto()
        {
            var path = NextPhoto;
            NextPhoto = null;
            if (!string.IsNullOrEmpty(path))
                return path;
            path = Path.Combine(Path.GetTempPath(), "lorvebex-photo-" + Guid.NewGuid().ToString("N") + ".png");
            using (var image = new SixLabors.ImageSharp.Image<SixLabors.ImageSharp.PixelFormats.Rgba32>(64, 48, new SixLabors.ImageSharp.PixelFormats.Rgba32(255, 255, 255)))
                SixLabors.ImageSharp.ImageExtensions.SaveAsPng(image, path);
            return path;
        }
    }
}

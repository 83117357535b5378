// Stand-in for Plugin.Media (Xam.Plugin.Media): the camera and gallery of the stand-in device (Stubs.Device.DeviceOutput.TakePhoto).
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.Processing;
using Stubs.Device;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();
    }

    sealed class MediaImplementation : IMedia
    {
        // Where the app's photos are kept (the app's own picture folder on a phone) and the shared album.
        static readonly string MediaRoot = Path.Combine(Path.GetTempPath(), "lorvebex-media");

        // The stand-in device has a camera and a gallery: both hand over the file given with `photo PATH`.
        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;
        public bool IsPickPhotoSupported => true;

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default(CancellationToken))
        {
            token.ThrowIfCancellationRequested();
            var name = string.IsNullOrEmpty(options.Name) ? "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".jpg" : options.Name;
            var path = Path.Combine(MediaRoot, options.Directory ?? "", name);
            // A name already taken gets a number, as the plug-in makes a photo's path unique.
            for (int i = 1; File.Exists(path); i++)
                path = Path.Combine(MediaRoot, options.Directory ?? "", Path.GetFileNameWithoutExtension(name) + "_" + i + Path.GetExtension(name));
            Store(DeviceOutput.TakePhoto(), path, options.PhotoSize, options.MaxWidthHeight, options.CompressionQuality);
            if (options.SaveToAlbum)
            {
                var albumPath = Path.Combine(MediaRoot, "Album", options.Directory ?? "", name);
                Directory.CreateDirectory(Path.GetDirectoryName(albumPath));
                File.Copy(path, albumPath, true);
            }
            return Task.FromResult(new MediaFile(path));
        }

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default(CancellationToken))
        {
            token.ThrowIfCancellationRequested();
            // A picked file is handed over as a copy in the app's cache, as a phone's content provider does.
            var source = DeviceOutput.TakePhoto();
            var path = Path.Combine(MediaRoot, "Picked", Guid.NewGuid().ToString("N"), Path.GetFileName(source));
            Store(source, path, options?.PhotoSize ?? PhotoSize.Full, null, 100);
            return Task.FromResult(new MediaFile(path));
        }

        /// <summary>Writes the photo to its place: unchanged at full size and quality, else scaled down to fit
        /// maxWidthHeight (longest side) and saved as JPEG with the given quality.</summary>
        static void Store(string source, string path, PhotoSize photoSize, int? maxWidthHeight, int quality)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            if (photoSize == PhotoSize.Full && quality >= 100)
            {
                File.Copy(source, path, true);
                return;
            }
            using (var image = Image.Load(source))
            {
                if (photoSize == PhotoSize.MaxWidthHeight && maxWidthHeight.HasValue && Math.Max(image.Width, image.Height) > maxWidthHeight.Value)
                {
                    var scale = (double)maxWidthHeight.Value / Math.Max(image.Width, image.Height);
                    image.Mutate(x => x.Resize(Math.Max(1, (int)Math.Round(image.Width * scale)), Math.Max(1, (int)Math.Round(image.Height * scale))));
                }
                image.Save(path, new JpegEncoder { Quality = Math.Clamp(quality, 1, 100) });
            }
        }
    }
}

// Stand-in for Plugin.Media.Abstractions (Xam.Plugin.Media): the media interface, the photo file and the options the app sets.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default(CancellationToken));
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default(CancellationToken));
    }

    /// <summary>A photo taken or picked. Each GetStream opens the file anew; the caller owns that stream.</summary>
    public sealed class MediaFile : IDisposable
    {
        bool disposed;

        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream()
        {
            if (disposed)
                throw new ObjectDisposedException(nameof(MediaFile));
            return File.OpenRead(Path);
        }

        public void Dispose() => disposed = true;
    }

    public enum PhotoSize { Full, MaxWidthHeight }

    public enum CameraDevice { Rear, Front }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
    }

    public class StoreCameraMediaOptions
    {
        /// <summary>Folder (inside the app's picture folder) and file name the photo is saved under.</summary>
        public string Directory { get; set; }
        public string Name { get; set; }
        /// <summary>Also put a copy in the shared album.</summary>
        public bool SaveToAlbum { get; set; }
        public CameraDevice DefaultCamera { get; set; }
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        /// <summary>Longest side in pixels when PhotoSize is MaxWidthHeight.</summary>
        public int? MaxWidthHeight { get; set; }
        /// <summary>JPEG quality 0-100.</summary>
        public int CompressionQuality { get; set; } = 100;
        /// <summary>Percentage of the full size for a custom photo size; the app always sets MaxWidthHeight, which ignores it.</summary>
        public int CustomPhotoSize { get; set; } = 100;
    }
}

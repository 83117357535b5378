// Stand-in for Mono.Android's media and bitmaps (Android.Media's ImageReader, Android.Graphics' Bitmap and BitmapFactory,
// Java.Nio's ByteBuffer): a bitmap is a real image (ImageSharp), decoded from a file, scaled and compressed for real.
using System.IO;
using System.Threading.Tasks;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.Formats.Png;
using SixLabors.ImageSharp.Processing;

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        internal readonly Image Image;

        internal Bitmap(Image image) { Image = image; }

        public int Width => Image.Width;
        public int Height => Image.Height;

        public enum CompressFormat { Jpeg, Png }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
            => new Bitmap(src.Image.Clone(x => x.Resize(dstWidth, dstHeight)));

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            if (format == CompressFormat.Jpeg)
                Image.Save(stream, new JpegEncoder { Quality = quality });
            else
                Image.Save(stream, new PngEncoder());
            return true;
        }

        public void Recycle() => Image.Dispose();
    }

    public static class BitmapFactory
    {
        public static async Task<Bitmap> DecodeFileAsync(string pathName) => new Bitmap(await Image.LoadAsync(pathName));
    }
}

namespace Java.Nio
{
    public class ByteBuffer : Java.Lang.Object
    {
        readonly byte[] bytes;

        internal ByteBuffer(byte[] bytes) { this.bytes = bytes; }

        public int Capacity() => bytes.Length;

        public ByteBuffer Get(byte[] dst)
        {
            System.Array.Copy(bytes, dst, System.Math.Min(bytes.Length, dst.Length));
            return this;
        }
    }
}

namespace Android.Media
{
    /// <summary>The camera's image reader (the stand-in device has no camera preview; photos come from Plugin.Media's stand-in).</summary>
    public class ImageReader : Java.Lang.Object
    {
        public interface IOnImageAvailableListener
        {
            void OnImageAvailable(ImageReader reader);
        }

        public Image AcquireLatestImage() => null;
    }

    public class Image : Java.Lang.Object
    {
        public class Plane : Java.Lang.Object
        {
            public Java.Nio.ByteBuffer Buffer { get; }
        }

        public Plane[] GetPlanes() => new Plane[0];

        public void Close() { }
    }
}

namespace Android.Hardware.Camera2
{
    /// <summary>A Camera2 device and its state callback (the stand-in device has no camera: nothing opens one).</summary>
    public class CameraDevice : Java.Lang.Object
    {
        public abstract class StateCallback : Java.Lang.Object
        {
            public abstract void OnOpened(CameraDevice camera);
            public abstract void OnDisconnected(CameraDevice camera);
            public abstract void OnError(CameraDevice camera, CameraError error);
        }

        public void Close() { }
    }

    public enum CameraError { CameraInUse = 1, MaxCamerasInUse = 2, CameraDisabled = 3, CameraDevice = 4, CameraService = 5 }
}

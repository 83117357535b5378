using System;
using System.IO;
using System.Threading.Tasks;
using Android.Graphics;
using LorveBex.Utils;

[assembly: Xamarin.Forms.Dependency(typeof(LorveBex.Droid.Utils.ImageService_Android))]

namespace LorveBex.Droid.Utils
{
    /// <summary>
    /// Scales a photo down to fit the given size (never up), saves it as JPEG to the target file and
    /// returns its bytes.
    /// </summary>
    public class ImageService_Android : IImageService
    {
        public async Task<Stream> ResizeImageSave(string sourceFile, string targetFile, float maxWidth, float maxHeight)
        {
            Bitmap original = await BitmapFactory.DecodeFileAsync(sourceFile);
            float ratio = Math.Min(1f, Math.Min(maxWidth / original.Width, maxHeight / original.Height));
            Bitmap resized = original;
            if (ratio < 1f)
            {
                resized = Bitmap.CreateScaledBitmap(original, Math.Max(1, (int)(original.Width * ratio)), Math.Max(1, (int)(original.Height * ratio)), true);
                original.Recycle();
            }

            var stream = new MemoryStream();
            resized.Compress(Bitmap.CompressFormat.Jpeg, 90, stream);
            resized.Recycle();
            File.WriteAllBytes(targetFile, stream.ToArray());
            stream.Position = 0;
            return stream;
        }
    }
}

// Desktop stand-in for MainActivity's IImageService (the Android head's; 002 holds no implementation of it): the photo
// is scaled down to fit the given size (never up), saved as JPEG to the target file, and its bytes returned.
using System;
using System.IO;
using System.Threading.Tasks;
using LorveBex.Utils;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Processing;

namespace LorveBex.Host
{
    public class ImageService : IImageService
    {
        public async Task<Stream> ResizeImageSave(string sourceFile, string targetFile, float maxWidth, float maxHeight)
        {
            using (var image = await Image.LoadAsync(sourceFile))
            {
                var ratio = Math.Min(1f, Math.Min(maxWidth / image.Width, maxHeight / image.Height));
                if (ratio < 1f)
                    image.Mutate(x => x.Resize(Math.Max(1, (int)(image.Width * ratio)), Math.Max(1, (int)(image.Height * ratio))));
                var output = new MemoryStream();
                await image.SaveAsJpegAsync(output);
                await File.WriteAllBytesAsync(targetFile, output.ToArray());
                output.Position = 0;
                return output;
            }
        }
    }
}

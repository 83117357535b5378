// Stand-in for ImageTools (ImageTools.IO): the registry of image decoders and the four decoder types the app registers.
using System;
using System.Collections.Generic;

namespace ImageTools.IO
{
    public static class Decoders
    {
        static readonly List<Type> registered = new List<Type>();

        /// <summary>Registers decoder type T once; registering it again changes nothing.</summary>
        public static void AddDecoder<T>()
        {
            lock (registered)
                if (!registered.Contains(typeof(T)))
                    registered.Add(typeof(T));
        }
    }
}

namespace ImageTools.IO.Bmp { public class BmpDecoder { } }
namespace ImageTools.IO.Gif { public class GifDecoder { } }
namespace ImageTools.IO.Jpeg { public class JpegDecoder { } }
namespace ImageTools.IO.Png { public class PngDecoder { } }

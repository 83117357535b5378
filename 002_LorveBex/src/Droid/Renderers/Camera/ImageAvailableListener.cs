/*
 * Turns each frame an ImageReader delivers into a byte array and raises Photo with it. Only the
 * first plane's buffer is copied. Any failure while reading is swallowed, so that frame raises no
 * event. The image is closed in every case.
 */
using System;

using Android.Media;
using Java.Nio;

namespace LorveBex.Droid.Renderers.Camera
{
    public class ImageAvailableListener : Java.Lang.Object, ImageReader.IOnImageAvailableListener
    {
        public event EventHandler<byte[]> Photo;

        public void OnImageAvailable(ImageReader reader)
        {
            Image image = null;

            try
            {
                image = reader.AcquireLatestImage();
                ByteBuffer buffer = image.GetPlanes()[0].Buffer;
                // The array is sized from the buffer's capacity, not its remaining count, so the
                // whole backing buffer is copied.
                byte[] imageBytes = new byte[buffer.Capacity()];
                buffer.Get(imageBytes);

                if (Photo != null)
                    Photo(this, imageBytes);
            }
            catch (Exception)
            {
            }
            finally {
                // Closing the image frees its slot in the reader so later frames can still be
                // acquired.
                if(image != null)
                    image.Close ();
            }
        }
    }
}

/*
 * Passes Camera2 device lifecycle callbacks on to a CameraDroid instance. On open it hands over
 * the device and starts the preview; on disconnect or error it closes the device and clears it.
 * Each handled path resets OpeningCamera. If Camera is unset, OnOpened and OnDisconnected return
 * at once.
 */
using Android.Hardware.Camera2;
using Android.Media;
using Android.Runtime;

namespace LorveBex.Droid.Renderers.Camera
{
    public class CameraStateListener : CameraDevice.StateCallback
    {
        public CameraDroid Camera;

        public override void OnOpened(CameraDevice camera)
        {
            if(Camera == null)
                return;

            // The device must be stored before StartPreview runs, and OpeningCamera is cleared
            // only once the preview has been started.
            Camera.CameraDevice = camera;
            Camera.StartPreview ();
            Camera.OpeningCamera = false;
        }

        public override void OnDisconnected(CameraDevice camera)
        {
            if(Camera == null)
                return;

            camera.Close();
            Camera.CameraDevice = null;
            Camera.OpeningCamera = false;
        }

        public override void OnError(CameraDevice camera, [GeneratedEnum] CameraError error)
        {
            // Unlike OnDisconnected, the device is closed here before the null check, so it is
            // closed even when no Camera is attached.
            camera.Close();

            if(Camera == null)
                return;

            Camera.CameraDevice = null;
            Camera.OpeningCamera = false;
        }
    }
}

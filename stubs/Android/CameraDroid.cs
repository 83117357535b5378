// Plain stand-in for the app's Camera2 preview view CameraDroid, which CameraStateListener drives and the first commit lacks: a camera renderer; the stand-in device has no camera and draws no preview.
using Android.Hardware.Camera2;

namespace LorveBex.Droid.Renderers.Camera
{
    public class CameraDroid
    {
        public CameraDevice CameraDevice;
        public bool OpeningCamera;

        /// <summary>On a phone: the preview session on CameraDevice. Here no preview is drawn.</summary>
        public void StartPreview() { }
    }
}

/*
 * Hosts the Xamarin.Forms app as the single-top launcher activity. OnCreate initialises Forms and
 * plugins, builds the splash-screen application, wires MessagingCenter handlers for the badge
 * count and the HTTP handler, then checks Play services and camera permission. A background thread
 * waits about 1.5 seconds before opening the app and starting AppService on the UI thread. Image
 * picking and camera capture reach async callers through TaskCompletionSource properties that
 * OnActivityResult completes with a stream or null. The static Instance and App.receive_count are
 * shared with other code.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Plugin.Permissions;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System;
using Android.Widget;
using static Android.Widget.Toast;
using Android.Views;
using Android.Runtime;
using System.Diagnostics;
using Android.Content;
using Plugin.CurrentActivity;
using Android.Net;
using ME.Leolin.Shortcutbadger;
using System.Threading.Tasks;
using System.IO;
using Android.Provider;
using Android.Gms.Common;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using System.Net.Http;

namespace LorveBex.Droid
{
    /// <summary>
    /// Listing ScreenSize and Orientation keeps rotation from recreating the activity and
    /// re-running OnCreate; SingleTop reuses an instance already on top of the task instead of
    /// stacking a new one.
    /// </summary>
    [Activity(Label = "3i-Wellario", Icon = "@drawable/icon2", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, LaunchMode = LaunchMode.SingleTop)]
    public class MainActivity : FormsApplicationActivity
    {

        public const int CameraPermissionsCode = 1;
        public static readonly string[] CameraPermissions = {
      Android.Manifest.Permission.Camera
   };

        private static readonly string TAG = "MainActivity";
        internal static readonly string CHANNEL_ID = "my_notification_channel";
        internal static readonly int NOTIFICATION_ID = 100;
        private Android.Views.View _layout;

        internal static MainActivity Instance { get; private set; }

        public static event EventHandler CameraPermissionGranted;
        public static Android.Net.Uri urliii;

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Both permission libraries receive every result so that whichever issued a request
            // can complete its pending check; the base call comes last.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public override void OnBackPressed()
        {
            if (App.AllowExit) base.OnBackPressed();
            else
            {
                base.OnBackPressed();
            }
        }

        /// <summary>
        /// Callers assign a fresh source before starting the pick or capture activity;
        /// OnActivityResult completes it, and completing the same source twice throws.
        /// </summary>
        public TaskCompletionSource<Stream> PickImageTaskCompletionSource { set; get; }
        public TaskCompletionSource<Android.Net.Uri> PickImageTempTaskCompletionSource { set; get; }
        public TaskCompletionSource<Stream> TakeImageTaskCompletionSource { set; get; }
        public static readonly int PickImageId = 1000;
        public static readonly int TakeImageId = 2000;
        /// <summary>
        /// Must point at the capture target before the camera activity launches, because the
        /// TakeImageId branch opens its stream from here and not from the result intent.
        /// </summary>
        public static Android.Net.Uri imageUri;
        private static TaskCompletionSource<string> cameraImagePath;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            Instance = this;

            Xamarin.Forms.Forms.Init(this, bundle);

            ScnViewGestures.Plugin.Forms.Droid.Renderers.ViewGesturesRenderer.Init();

            CrossCurrentActivity.Current.Activity = this;

            // The splash-screen application receives true only when the launching intent carries
            // extras.
            bool IsNotNull = false;
            if (Intent.Extras != null)
            {
                IsNotNull = true;
            }

            AppCar3INetwork = new LorveBex.SpalshScreen(IsNotNull);

            // Each "testview" message lowers the stored count by one and pushes it to the launcher
            // badge, stopping at zero; with a count of 3 the badge becomes 2.
            MessagingCenter.Subscribe<object>(this, "testview", (arg) => {

                if (App.receive_count != 0)
                {  
                    App.receive_count--;
                    int count = App.receive_count;

                    ShortcutBadger.ApplyCount((Context)this, count);
                }
            });

            // Replaces the shared App.hdl with a handler whose certificate callback accepts a
            // server only when the platform reports no SSL policy errors.
            MessagingCenter.Subscribe<object>(this, "handlerssl", (arg) => {
                App.hdl = new System.Net.Http.HttpClientHandler()
                {
                    ServerCertificateCustomValidationCallback =
                    (HttpRequestMessage message,
                        System.Security.Cryptography.X509Certificates.X509Certificate2 cert,
                        System.Security.Cryptography.X509Certificates.X509Chain chain,
                        System.Net.Security.SslPolicyErrors sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; }
                };
            });

            LoadApplication(AppCar3INetwork);

            // Runs on its own thread so the waiting in OpenApp does not block OnCreate.
            new System.Threading.Thread(new System.Threading.ThreadStart(OpenApp)).Start();

            Xamarin.Essentials.Platform.Init(this, bundle);
            CrossCurrentActivity.Current.Init(this, bundle);


            IsPlayServicesAvailable();
            PermissionCamera();

            if (App.receive_count > 0)
            {
                App.receive_count--;
            }

            _layout =
            FindViewById(Resource.Id.AppLayout);
        }

        SpalshScreen AppCar3INetwork;

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent intent)
        {
            base.OnActivityResult(requestCode, resultCode, intent);

            // A cancelled pick or a missing intent still completes the task with null, so the
            // awaiting caller resumes.
            if (requestCode == PickImageId)
            {
                if ((resultCode == Result.Ok) && (intent != null))
                {
                    Android.Net.Uri uri = intent.Data;
                    Stream stream = ContentResolver.OpenInputStream(uri);

                    // Set the Stream as the completion of the Task
                    PickImageTaskCompletionSource.SetResult(stream);
                }
                else
                {
                    PickImageTaskCompletionSource.SetResult(null);
                }
            }


            if (requestCode == TakeImageId)
            {

                if (resultCode == Result.Ok)
                {
                    var uri = imageUri;

                    // Opened from the static imageUri; the result intent is not read in this
                    // branch.
                    Stream stream = ContentResolver.OpenInputStream(uri);

                    MessagingCenter.Subscribe<object>(this, "testuriblank", (arg) => {

                        App.uri_cek = imageUri;
                    });


                    TakeImageTaskCompletionSource.SetResult(stream);
                }
                else
                {
                    TakeImageTaskCompletionSource.SetResult(null);
                }
            }
        }

        protected void OpenApp()
        {
            // The loop sleeps while i goes 1, 2, 3, so the thread waits three times 500 ms, about
            // 1.5 seconds, before switching to the UI thread.
            int i = 0;

            do
            {
                System.Threading.Thread.Sleep(500);
                i++;

            } while (i <= 2);

            // Opening the application and starting AppService touch Forms and Android components,
            // so they run on the UI thread, and the service starts only after OpenApplication
            // finishes.
            RunOnUiThread (async () =>
                {
                    ScnViewGestures.Plugin.Forms.Droid.Renderers.ViewGesturesRenderer.Init();
                    await AppCar3INetwork.OpenApplication();
                    StartService(new Intent(this, typeof(LorveBex.Droid.Services.AppService)));
                });
        }

        /// <summary>
        /// Success returns true; any other code returns false, and a code the user cannot resolve
        /// also finishes the activity.
        /// </summary>
        public bool IsPlayServicesAvailable()
        {
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != ConnectionResult.Success)
            {
                if (!GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                    Finish();
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Does nothing when camera permission is already granted; otherwise shows a toast if a
        /// rationale is due, or asks for the permission, with the answer arriving in
        /// OnRequestPermissionsResult.
        /// </summary>
        void PermissionCamera()
        {
            if (ContextCompat.CheckSelfPermission(MainActivity.Instance, Android.Manifest.Permission.Camera) != Android.Content.PM.Permission.Granted)
            {
                if (ActivityCompat.ShouldShowRequestPermissionRationale(MainActivity.Instance, Android.Manifest.Permission.Camera))
                {
                    Android.Widget.Toast.MakeText(Android.App.Application.Context, "This action requires Camera permission", ToastLength.Long).Show();
                }
                else
                {
                    ActivityCompat.RequestPermissions(MainActivity.Instance, new String[] { Android.Manifest.Permission.Camera }, TakeImageId);
                }
            }
        }

        /// <summary>
        /// Decrements App.receive_count without the zero check used by the "testview" handler and
        /// applies the result to the launcher badge.
        /// </summary>
        public void checkbadge()
        {
            App.receive_count--;

            int count = App.receive_count;

            ShortcutBadger.ApplyCount((Context)this, count);
        }
    }
}

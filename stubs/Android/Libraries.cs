// Stand-in for the Android libraries 002 calls besides Mono.Android: the support library (ActivityCompat, ContextCompat,
// FileProvider, NotificationCompat), Play services' availability, ShortcutBadger, Plugin.CurrentActivity and
// Plugin.Connectivity, on the stand-in device: Play services answer available, the network answers connected, the user
// grants what is asked, the badge prints its count.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Stubs.Device;

namespace Android.Support.V4.App
{
    public static class ActivityCompat
    {
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => false;

        /// <summary>The user grants them; the activity gets the answer.</summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            Context.Grant(permissions);
            var results = new Permission[permissions.Length];
            activity.RunOnUiThread(() => activity.OnRequestPermissionsResult(requestCode, permissions, results));
        }
    }

    public class NotificationCompat
    {
        public abstract class Style
        {
        }

        public class BigTextStyle : Style
        {
            internal string Text;

            public BigTextStyle BigText(string cs) { Text = cs; return this; }
        }

        public class Builder
        {
            string title, text;

            public Builder(Context context) { }

            public Builder SetSmallIcon(int icon) => this;

            public Builder SetContentText(string text) { this.text = text; return this; }

            public Builder SetContentTitle(string title) { this.title = title; return this; }

            public Builder SetDefaults(int defaults) => this;

            public Builder SetStyle(Style style) { text = (style as BigTextStyle)?.Text ?? text; return this; }

            public Notification Build() => new Notification(title, text);
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) => Context.IsGranted(permission) ? Permission.Granted : Permission.Denied;
    }

    public static class FileProvider
    {
        /// <summary>The provider's content URI for the file; whoever opens it reads that file.</summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
            => new Android.Net.Uri("content://" + authority + "/files" + new System.Uri(file.AbsolutePath).AbsolutePath, file.AbsolutePath);
    }
}

namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0;
    }

    public class GoogleApiAvailability
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;

        public bool IsUserResolvableError(int errorCode) => errorCode != ConnectionResult.Success;
    }
}

namespace ME.Leolin.Shortcutbadger
{
    public static class ShortcutBadger
    {
        /// <summary>The launcher's badge on the app's icon: the device prints the count.</summary>
        public static bool ApplyCount(Context context, int badgeCount)
        {
            DeviceOutput.Print("[badge] " + badgeCount);
            return true;
        }
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }

        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        sealed class CurrentActivityImplementation : ICurrentActivity
        {
            public Activity Activity { get; set; }

            public void Init(Activity activity, Bundle bundle) => Activity = activity;
        }
    }
}

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Plugin.Connectivity.Abstractions.IConnectivity Current { get; } = new ConnectivityImplementation();

        /// <summary>The stand-in device is online (its server is on this machine); a process that has ended is not.</summary>
        sealed class ConnectivityImplementation : Plugin.Connectivity.Abstractions.IConnectivity
        {
            public bool IsConnected => !ServiceProcess.Ended;
        }
    }
}

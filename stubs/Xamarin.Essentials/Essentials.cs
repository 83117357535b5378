// Stand-in for Xamarin.Essentials (the members the app calls: DeviceInfo.Version, Clipboard, Browser, Platform), on the stand-in device.
using System;
using System.Threading.Tasks;
using Stubs.Device;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        /// <summary>The device's OS version, from its Android release ("15" gives 15.0).</summary>
        public static Version Version
        {
            get
            {
                var release = global::Android.OS.Build.VERSION.Release;
                return Version.TryParse(release, out var version) ? version : new Version(int.Parse(release), 0);
            }
        }
    }

    public static class Clipboard
    {
        static string text;

        public static bool HasText => !string.IsNullOrEmpty(text);

        public static Task SetTextAsync(string text)
        {
            Clipboard.text = text;
            DeviceOutput.CopiedToClipboard(text);
            return Task.CompletedTask;
        }
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri)
        {
            DeviceOutput.OpenedUri(new Uri(uri).OriginalString);
            return Task.CompletedTask;
        }
    }

    /// <summary>The Android head's hooks: nothing to set up on the stand-in device, whose user answers each request as it is made.</summary>
    public static class Platform
    {
        public static void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle) { }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults) { }
    }
}

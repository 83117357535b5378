// Stand-in for Mono.Android's Android.OS.Build.VERSION: the Android release and API level of the stand-in device.
namespace Android.OS
{
    public enum BuildVersionCodes { Lollipop = 21, VanillaIceCream = 35 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>API level of the stand-in device (Android 15).</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.VanillaIceCream;

            /// <summary>User-visible release of the same device (read by Xamarin.Essentials' DeviceInfo.Version).</summary>
            public static string Release => "15";
        }
    }
}

/*
 * Implements IDevice by returning the Android ID, read from secure settings through the Forms
 * context's content resolver.
 */
using LorveBex.Utils;
using Android.OS;
using Android.Provider;
using Xamarin.Forms;

namespace LorveBex.Droid.Utils
{
    public class UniqueIdAndroid : IDevice
    {
        public string GetIdentifier()
        {
            return (Settings.Secure.GetString(Forms.Context.ContentResolver, Settings.Secure.AndroidId));
        }
    }
}

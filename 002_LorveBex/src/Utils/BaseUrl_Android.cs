/*
 * Supplies, through DependencyService, the file URI prefix of the bundled Android assets folder.
 */
using LorveBex.Views;

[assembly: Xamarin.Forms.Dependency(typeof(LorveBex.Utils.BaseUrl_Android))]

namespace LorveBex.Utils
{
    public class BaseUrl_Android : IBaseUrl
    {
        public string Get() { return "file:///android_asset/"; }
    }
}

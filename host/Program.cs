// The start on the stand-in device: what 002's MainActivity.OnCreate and OpenApp do - Forms on the stand-in platform,
// the platform services, SpalshScreen as the running Application, OpenApplication() after the splash - then the
// device loop on standard input. Settings: --api URL (else LORVEBEX_API), --data DIR (else LORVEBEX_DATA).
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using LorveBex.Utils;
using Stubs.Device;
using Xamarin.Forms;

namespace LorveBex.Host
{
    public static class Program
    {
        public const string DefaultApi = "http://127.0.0.1:5080/api/";

        /// <summary>The phone's private folder: the database, saved and opened files.</summary>
        public static string DataFolder { get; private set; }

        /// <summary>The app's Android assets (002_LorveBex/src/Droid/Assets).</summary>
        public static string AssetsFolder { get; private set; } = FindAssets();

        static readonly object Activity = new object();
        static readonly string UserHome = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

        public static int Main(string[] args)
        {
            string api = null, data = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--api" && i + 1 < args.Length) api = args[++i];
                else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else
                {
                    Console.Error.WriteLine("usage: LorveBex.Host [--api URL] [--data DIR]");
                    return 2;
                }
            }
            var device = Start(api, data);
            device.RunConsole(Console.In, Console.Out);
            device.Stop();
            return 0;
        }

        /// <summary>
        /// Starts the app on a new stand-in device and returns it once the first page after the splash is shown.
        /// api: the server (else LORVEBEX_API, else http://127.0.0.1:5080/api/); dataFolder: this phone's storage
        /// (else LORVEBEX_DATA, else ~/.lorvebex); launchedWithData: as when the app is opened from a notification.
        /// </summary>
        public static StandInDevice Start(string api = null, string dataFolder = null, bool echo = true, bool launchedWithData = false,
                                          int splashMilliseconds = 1500)
        {
            EAF.Utils.ApplicationSettings.APIURL = api ?? Environment.GetEnvironmentVariable("LORVEBEX_API") ?? DefaultApi;

            DataFolder = Path.GetFullPath(dataFolder ?? Environment.GetEnvironmentVariable("LORVEBEX_DATA") ?? Path.Combine(UserHome, ".lorvebex"));
            Directory.CreateDirectory(DataFolder);
            // The app's personal folder (SQLite_Android's database, ILoadAsset's files): on Linux .NET takes
            // SpecialFolder.Personal from XDG_DOCUMENTS_DIR.
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", DataFolder);
            StandInPlatform.StorageFolder = Path.Combine(DataFolder, "storage");

            DependencyService.Register<RenlatixSQLite, SQLite_Android>();
            DependencyService.Register<ISaveAndLoad, SaveAndLoad>();
            DependencyService.Register<ISave, Save>();
            DependencyService.Register<ILoadAsset, LoadAsset>();
            DependencyService.Register<IImageService, ImageService>();

            var device = StandInDevice.Start(() =>
            {
                var app = new SpalshScreen(launchedWithData);
                // The server certificate is accepted only when it has no SSL policy errors.
                MessagingCenter.Unsubscribe<object>(Activity, "handlerssl");
                MessagingCenter.Subscribe<object>(Activity, "handlerssl", (arg) =>
                {
                    App.hdl = new HttpClientHandler()
                    {
                        ServerCertificateCustomValidationCallback = (message, cert, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None
                    };
                });
                return app;
            }, echo);

            // OpenApp: the splash shows about 1.5 s, then the app opens on the UI thread.
            Thread.Sleep(splashMilliseconds);
            var opened = DateTime.UtcNow;
            device.Post(async () => await ((SpalshScreen)device.App).OpenApplication());
            device.WaitIdle(opened);
            return device;
        }

        static string FindAssets()
        {
            var built = typeof(Program).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().FirstOrDefault(a => a.Key == "AssetsFolder")?.Value;
            if (built != null && Directory.Exists(built))
                return Path.GetFullPath(built);
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var candidate = Path.Combine(dir.FullName, "002_LorveBex", "src", "Droid", "Assets");
                if (Directory.Exists(candidate))
                    return candidate;
            }
            return Path.Combine(AppContext.BaseDirectory, "Assets");
        }
    }
}

// The start on the stand-in device: what Android does for the app - the process's application context over the phone's
// storage, then 002's MainActivity launched (its OnCreate loads SpalshScreen and starts OpenApp) - then the device loop
// on standard input. Settings: --api URL (else LORVEBEX_API), --data DIR (else LORVEBEX_DATA).
using System;
using System.IO;
using System.Threading;
using LorveBex.Droid;
using Stubs.Device;

namespace LorveBex.Host
{
    public static class Program
    {
        public const string DefaultApi = "http://127.0.0.1:5080/api/";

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
        /// (else LORVEBEX_DATA, else ~/.lorvebex).
        /// </summary>
        public static StandInDevice Start(string api = null, string dataFolder = null, bool echo = true)
        {
            EAF.Utils.ApplicationSettings.APIURL = api ?? Environment.GetEnvironmentVariable("LORVEBEX_API") ?? DefaultApi;

            var data = Path.GetFullPath(dataFolder ?? Environment.GetEnvironmentVariable("LORVEBEX_DATA") ?? Path.Combine(UserHome, ".lorvebex"));
            Directory.CreateDirectory(data);
            // The app's personal folder (the database, stored files): on Linux .NET takes SpecialFolder.Personal from
            // XDG_DOCUMENTS_DIR.
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", data);
            StandInPlatform.StorageFolder = Path.Combine(data, "storage");

            var device = StandInDevice.Boot(echo);
            var context = new Android.App.Application(data);
            var activity = new MainActivity { Intent = new Android.Content.Intent(context, typeof(MainActivity)) };
            device.Invoke(() => activity.PerformCreate(null));

            // OpenApp opens the app after the splash: wait until it has replaced the splash page, then until idle.
            var splash = device.Invoke(() => device.App.MainPage);
            var until = DateTime.UtcNow + device.MaxWait;
            while (device.Invoke(() => device.App.MainPage) == splash && DateTime.UtcNow < until)
                Thread.Sleep(50);
            device.WaitIdle();
            return device;
        }
    }
}

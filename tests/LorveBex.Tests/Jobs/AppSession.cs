using System;
using System.IO;
using System.Threading.Tasks;
using ApiServer;
using Stubs.Device;
using Xunit;

// Forms, the stand-in device and the app's App state are process-wide: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorveBex.Tests.Jobs
{
    /// <summary>
    /// One phone and one server for a job's test: the server stand-in started in-process on a free port with its seed,
    /// and the app started from the host on a fresh data folder, as a user would start it.
    /// </summary>
    public abstract class AppSession : IAsyncLifetime
    {
        protected RunningServer Server;
        protected StandInDevice Device;
        protected string DataFolder;

        public async Task InitializeAsync()
        {
            Server = await ApiServerHost.StartServerAsync(0);
            DataFolder = Path.Combine(Path.GetTempPath(), "lorvebex-test-" + Guid.NewGuid().ToString("N"));
        }

        public async Task DisposeAsync()
        {
            Device?.Stop();
            await Server.DisposeAsync();
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }

        /// <summary>Starts the app (or starts it again on the same phone) and returns the first screen.</summary>
        protected string StartApp()
        {
            Device?.Stop();
            Device = LorveBex.Host.Program.Start(Server.BaseUrl, DataFolder, echo: false, splashMilliseconds: 0);
            return Device.Screen();
        }

        /// <summary>Starts the app and logs in on LogIn with the terms accepted; returns the screen after the login.</summary>
        protected string LogIn(string userId, string password)
        {
            if (Device == null)
                StartApp();
            Device.Type("txtUserName", userId);
            Device.Type("txtPassword", password);
            Device.Check("chkWellarioLogin");
            return Device.Tap("btnLogin");
        }

        /// <summary>Logs in and closes what Home shows first (the pop-up and the ePolis prompt), leaving Home.</summary>
        protected string LogInToHome(string userId, string password)
        {
            var screen = LogIn(userId, password);
            while (Device.Dialog != null)
                screen = Device.Answer("cancel");
            return screen;
        }

        /// <summary>The shown page's type name.</summary>
        protected string Shown => Device.ShownPage?.GetType().Name;
    }
}

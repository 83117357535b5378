using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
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
            ResetAppState();
            Device = LorveBex.Host.Program.Start(Server.BaseUrl, DataFolder, echo: false);
            return Device.Screen();
        }

        static Dictionary<FieldInfo, object> initialAppState;

        /// <summary>
        /// A phone starts the app in a new process; the tests share one, so App's and AppService's static state is set back
        /// to what a new process has: the values their initialisers gave (read before the first start), new empty collections.
        /// </summary>
        static void ResetAppState()
        {
            var fields = new[] { typeof(App), typeof(LorveBex.Droid.Services.AppService) }
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsInitOnly && !f.IsLiteral);
            initialAppState ??= fields.ToDictionary(f => f, f => f.GetValue(null));
            foreach (var field in initialAppState)
                field.Key.SetValue(null, field.Value switch
                {
                    null or string or ValueType => field.Value,
                    Array array => Array.CreateInstance(array.GetType().GetElementType(), array.Length),
                    _ => Activator.CreateInstance(field.Value.GetType()),
                });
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

        /// <summary>Waits until the background sync (002's AppService) that a login starts has finished: the device showed
        /// its "Sinkronisasi Data Sukses" notification and the app no longer counts the service as running.</summary>
        protected void WaitForSync()
        {
            var until = DateTime.UtcNow.AddSeconds(40);
            while ((!Device.Lines.Any(l => l.StartsWith("[notification] ") && l.EndsWith(": Sinkronisasi Data Sukses")) || App.SERVICE_IS_RUNNING)
                   && DateTime.UtcNow < until)
                System.Threading.Thread.Sleep(100);
            Device.WaitIdle();
        }

        /// <summary>The same user logs in on another phone while the sync that this phone's login started is still running.</summary>
        protected void LogInOnAnotherPhoneDuringTheSync(string userId)
        {
            var until = DateTime.UtcNow.AddSeconds(20);
            while (!App.SERVICE_IS_RUNNING && DateTime.UtcNow < until)
                System.Threading.Thread.Sleep(50);
            Assert.True(App.SERVICE_IS_RUNNING);
            lock (Server.State.Lock)
                Server.State.IssueToken(userId);
        }

        /// <summary>Logs the agent in to Home with his ePolis approved already, as after job E2: while a new one waits,
        /// Home sends him to it on every return.</summary>
        protected string LogInApprovedToHome(string userId, string password)
        {
            lock (Server.State.Lock)
                foreach (var p in Server.State.Mine("policies", userId))
                    p["FLAGCONFIRM"] = "1";
            var screen = LogInToHome(userId, password);
            Assert.Equal("Home", Shown);
            return screen;
        }

        /// <summary>The file the phone last opened (its [open-file] line).</summary>
        protected string OpenedFile()
        {
            var path = Device.Lines.Last(l => l.StartsWith("[open-file] ")).Substring("[open-file] ".Length);
            Assert.True(File.Exists(path), path);
            return path;
        }

        /// <summary>What a PDF tool of poppler-utils prints for the file (pdftotext: its text), with the tool's options
        /// (pdftotext -layout: what is drawn on one row stays on one line).</summary>
        protected static string Pdf(string tool, string path, params string[] options)
        {
            var psi = new ProcessStartInfo(tool) { RedirectStandardOutput = true, UseShellExecute = false };
            foreach (var option in options)
                psi.ArgumentList.Add(option);
            psi.ArgumentList.Add(path);
            if (tool == "pdftotext") psi.ArgumentList.Add("-");
            using var p = Process.Start(psi);
            var text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return text;
        }

        protected static string PdfText(string path) => Pdf("pdftotext", path);

        /// <summary>Whether Home's wait dialog ("Harap tunggu sebentar") is shown.</summary>
        protected bool WaitShown => Device.Invoke(() => ((LorveBex.Controls.PopupController)App.PageHome.FindByName("Popup")).IsVisible);

        /// <summary>The shown page's type name.</summary>
        protected string Shown => Device.ShownPage?.GetType().Name;
    }
}

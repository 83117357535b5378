// Stand-in for Mono.Android's application model (Android.App, Android.Content, Android.OS, Android.Runtime, Android.Provider,
// Android.Webkit, Java.IO, Java.Lang, Android.Widget.Toast): the members 002 calls, doing their work on the stand-in device.
// The process's application context holds the phone's storage folder; files are real files under it; an opened file or
// URL, a toast and a notification print one line each through the device; services run on threads of their own.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Stubs.Device;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Camera = "android.permission.CAMERA";
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }

    public enum Result { Canceled = 0, Ok = -1 }

    /// <summary>The process's application context: the app's storage is <c>dataDir</c>, the phone's storage folder.</summary>
    public class Application : ContextWrapper
    {
        public static Context Context { get; private set; }

        internal readonly string DataDir;

        public Application(string dataDir)
        {
            DataDir = dataDir;
            Context = this;
        }
    }

    public class Activity : ContextWrapper
    {
        public Intent Intent { get; set; }

        /// <summary>What Android's ActivityThread calls to start the activity (Activity.performCreate): OnCreate.</summary>
        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        public virtual void OnBackPressed() => DeviceOutput.Print("[device] the activity finished");

        public void Finish() => DeviceOutput.Print("[device] the activity finished");

        public Android.Views.View FindViewById(int id) => null;

        /// <summary>Posts the action to the UI thread.</summary>
        public void RunOnUiThread(Action action) => StandInDevice.Current.Post(action);
    }

    public enum StartCommandResult { NotSticky = 2, Sticky = 1 }

    [Flags]
    public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    public abstract class Service : ContextWrapper
    {
        public abstract IBinder OnBind(Intent intent);

        public virtual void OnCreate() { }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

        /// <summary>The service runs in the foreground: its notification is shown.</summary>
        public void StartForeground(int id, Notification notification) => NotificationManager.Shown.Notify(id, notification);
    }

    [Flags]
    public enum PendingIntentFlags { Immutable = 67108864 }

    public sealed class PendingIntent
    {
        public Intent Intent { get; private set; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent { Intent = intent };
    }

    public class Notification
    {
        internal string Title, Text;

        public Notification(int icon, string tickerText) { Title = tickerText; }

        internal Notification(string title, string text) { Title = title; Text = text; }

        public void SetLatestEventInfo(Context context, string contentTitle, string contentText, PendingIntent contentIntent)
        {
            Title = contentTitle;
            Text = contentText;
        }
    }

    /// <summary>The status bar: a notification prints one line when what it shows changes (an update with the same text shows nothing new).</summary>
    public class NotificationManager
    {
        internal static readonly NotificationManager Shown = new NotificationManager();

        readonly ConcurrentDictionary<int, string> shown = new ConcurrentDictionary<int, string>();

        public void Notify(int id, Notification notification)
        {
            if (ServiceProcess.Ended)
                return;
            var line = "[notification] " + notification.Title + (notification.Text == null ? "" : ": " + notification.Text);
            if (shown.TryGetValue(id, out var last) && last == line)
                return;
            shown[id] = line;
            DeviceOutput.Print(line);
        }

        /// <summary>A new process shows the notifications it posts anew.</summary>
        internal void Clear() => shown.Clear();
    }

    public class Dialog
    {
        public void Show() { }

        public void Hide() { }

        public void Dismiss() { }
    }

    public class AlertDialog : Dialog
    {
        public class Builder
        {
            public Builder(Context context) { }

            public Builder SetTitle(string title) => this;

            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler) => this;

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => this;

            public AlertDialog Create() => new AlertDialog();
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate) => new ProgressDialog();
    }

    /// <summary>
    /// The process of the services a device started: their work runs on threads of its own (as in a phone's process, not
    /// in the machine's shared pool). When the device stops, the process ends as a phone's does: its threads are stopped
    /// (interrupted until they have left), work they had still to do is dropped, and until then it has no network and
    /// shows no notification.
    /// </summary>
    sealed class ServiceProcess : TaskScheduler
    {
        static readonly AsyncLocal<ServiceProcess> current = new AsyncLocal<ServiceProcess>();
        readonly List<Thread> threads = new List<Thread>();
        readonly SynchronizationContext context;
        volatile bool ended;

        public ServiceProcess(StandInDevice device)
        {
            context = new ProcessContext(this);
            device.OnStop.Add(End);
        }

        /// <summary>True on a thread of a process that has ended.</summary>
        public static bool Ended => (TaskScheduler.Current as ServiceProcess ?? current.Value)?.ended == true;

        public void Run(Action work) => Task.Factory.StartNew(() => { current.Value = this; work(); }, CancellationToken.None, TaskCreationOptions.None, this);

        void Start(Action work)
        {
            if (ended)
                return;
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(context);
                try { work(); }
                catch (Exception) when (ended) { }
                finally { Leave(); }
            }) { IsBackground = true };
            lock (threads) threads.Add(thread);
            thread.Start();
        }

        /// <summary>The thread leaves the process (End may interrupt it meanwhile: it tries again).</summary>
        void Leave()
        {
            while (true)
                try
                {
                    lock (threads) threads.Remove(Thread.CurrentThread);
                    return;
                }
                catch (ThreadInterruptedException) { }
        }

        void End()
        {
            ended = true;
            for (var until = DateTime.UtcNow.AddSeconds(5); DateTime.UtcNow < until; Thread.Sleep(20))
            {
                Thread[] alive;
                lock (threads) alive = threads.ToArray();
                if (alive.Length == 0)
                    return;
                foreach (var thread in alive)
                    thread.Interrupt();
            }
        }

        protected override void QueueTask(Task task) => Start(() => TryExecuteTask(task));

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) => false;

        protected override IEnumerable<Task> GetScheduledTasks() => Enumerable.Empty<Task>();

        sealed class ProcessContext : SynchronizationContext
        {
            readonly ServiceProcess process;

            public ProcessContext(ServiceProcess process) { this.process = process; }

            public override void Post(SendOrPostCallback d, object state) => process.Start(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}

namespace Android.Content
{
    public abstract class Context
    {
        public const string NotificationService = "notification";
        public const string InputMethodService = "input_method";

        static readonly HashSet<string> granted = new HashSet<string>();
        static readonly Dictionary<Type, Android.App.Service> services = new Dictionary<Type, Android.App.Service>();
        static StandInDevice servicesDevice;
        static Android.App.ServiceProcess process;
        static int startId;

        /// <summary>The phone's storage folder (the application context's).</summary>
        internal static string DataDir => ((Android.App.Application)Android.App.Application.Context).DataDir;

        /// <summary>The app's assets: the folder the app's build names (AssemblyMetadata "AndroidAssets", as an APK bundles them).</summary>
        public AssetManager Assets => new AssetManager();

        public Resources Resources => new Resources();

        public ContentResolver ContentResolver => new ContentResolver();

        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => new Android.Graphics.Drawables.Drawable();

        public object GetSystemService(string name) => name == NotificationService ? Android.App.NotificationManager.Shown : null;

        /// <summary>The app's own folder on the external storage (the phone's storage folder's "files").</summary>
        public Java.IO.File GetExternalFilesDir(string type) => new Java.IO.File(Path.Combine(DataDir, "files", type ?? ""));

        /// <summary>ActionView (or a chooser of it): the phone opens the file or URL, and the device prints it.</summary>
        public void StartActivity(Intent intent)
        {
            var view = intent.Action == Intent.ActionChooser ? intent.Target : intent;
            if (view.Action != Intent.ActionView || view.Data == null)
                throw new ActivityNotFoundException("No Activity found to handle " + intent.Action);
            if (view.Data.LocalPath != null)
                DeviceOutput.OpenedFile(view.Data.LocalPath);
            else
                DeviceOutput.OpenedUri(view.Data.ToString());
        }

        /// <summary>
        /// Starts the service the intent names: one instance a process, created on the first start; each start calls its
        /// OnStartCommand, in the service's process.
        /// </summary>
        public void StartService(Intent intent)
        {
            var device = StandInDevice.Current;
            lock (services)
            {
                if (servicesDevice != device)
                {
                    services.Clear();
                    Android.App.NotificationManager.Shown.Clear();
                    servicesDevice = device;
                    process = new Android.App.ServiceProcess(device);
                }
                if (!services.TryGetValue(intent.Component, out var service))
                {
                    services[intent.Component] = service = (Android.App.Service)Activator.CreateInstance(intent.Component);
                    process.Run(service.OnCreate);
                }
                int id = ++startId;
                process.Run(() => service.OnStartCommand(intent, 0, id));
            }
        }

        internal static bool IsGranted(string permission)
        {
            lock (granted) return granted.Contains(permission);
        }

        /// <summary>The stand-in device's user grants what the app asks for.</summary>
        internal static void Grant(IEnumerable<string> permissions)
        {
            lock (granted) granted.UnionWith(permissions);
        }
    }

    public class ContextWrapper : Context
    {
    }

    [Flags]
    public enum ActivityFlags { GrantReadUriPermission = 1, NewTask = 268435456, ClearWhenTaskReset = 524288 }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { }
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionChooser = "android.intent.action.CHOOSER";

        public string Action { get; private set; }
        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public Bundle Extras { get; private set; }
        internal Type Component;
        internal Intent Target;

        public Intent(string action) { Action = action; }

        public Intent(Context packageContext, Type type) { Component = type; }

        public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser) { Target = target };

        public Intent AddFlags(ActivityFlags flags) => this;

        public Intent SetFlags(ActivityFlags flags) => this;

        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }

        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public class ContentResolver
    {
        public Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(uri.LocalPath);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public int Which { get; }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1 }

    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.Content.Res
{
    public class AssetManager
    {
        static string folder;

        public Stream Open(string fileName) => File.OpenRead(Path.Combine(Folder, fileName));

        static string Folder => folder ??= AppDomain.CurrentDomain.GetAssemblies()
            .SelectMany(a => a.GetCustomAttributes<AssemblyMetadataAttribute>()).First(m => m.Key == "AndroidAssets").Value;
    }

    public class Resources
    {
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => new Android.Graphics.Drawables.Drawable();
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public interface IBinder
    {
    }

    public class Binder : IBinder
    {
    }

    public static class Environment
    {
        /// <summary>The phone's shared storage is emulated (a folder of its storage).</summary>
        public static bool IsExternalStorageEmulated => true;

        /// <summary>The shared storage's root: the phone's storage folder.</summary>
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Context.DataDir);
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) { }

        public bool IsApplication { get; set; }
    }

    public static class ResourceIdManager
    {
        /// <summary>The ids are the app's own (no library resources to renumber).</summary>
        public static void UpdateIdValues() { }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>A setting of this phone, kept in its storage folder; ANDROID_ID is 16 hex digits made on first read.</summary>
            public static string GetString(ContentResolver resolver, string name)
            {
                var path = Path.Combine(Context.DataDir, "settings_secure_" + name);
                if (!File.Exists(path) && name == AndroidId)
                    File.WriteAllText(path, Guid.NewGuid().ToString("N").Substring(0, 16));
                return File.Exists(path) ? File.ReadAllText(path) : null;
            }
        }
    }
}

namespace Android.Webkit
{
    public class MimeTypeMap
    {
        static readonly Dictionary<string, string> types = new Dictionary<string, string>
        {
            ["pdf"] = "application/pdf", ["jpg"] = "image/jpeg", ["jpeg"] = "image/jpeg", ["png"] = "image/png",
            ["doc"] = "application/msword", ["xls"] = "application/vnd.ms-excel", ["ppt"] = "application/vnd.ms-powerpoint", ["txt"] = "text/plain"
        };

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        public static string GetFileExtensionFromUrl(string url)
        {
            var name = url.Split('?', '#')[0];
            name = name.Substring(name.LastIndexOf('/') + 1);
            int dot = name.LastIndexOf('.');
            return dot < 0 ? "" : name.Substring(dot + 1);
        }

        public string GetMimeTypeFromExtension(string extension) => types.TryGetValue(extension.ToLowerInvariant(), out var type) ? type : null;
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    /// <summary>A toast prints one line on the device.</summary>
    public class Toast
    {
        string text;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };

        public void Show() => DeviceOutput.Print("[toast] " + text);
    }
}

namespace Java.Lang
{
    public class Object
    {
        protected virtual void Dispose(bool disposing) { }
    }
}

namespace Java.IO
{
    /// <summary>A path on the phone (its storage folder): a real file or folder.</summary>
    public class File : Java.Lang.Object
    {
        public string AbsolutePath { get; }

        public File(string pathname) { AbsolutePath = Path.GetFullPath(pathname); }

        public File(File parent, string child) : this(Path.Combine(parent.AbsolutePath, child)) { }

        public bool Exists() => System.IO.File.Exists(AbsolutePath) || Directory.Exists(AbsolutePath);

        public bool Mkdir()
        {
            if (Exists() || !Directory.Exists(Path.GetDirectoryName(AbsolutePath)))
                return false;
            Directory.CreateDirectory(AbsolutePath);
            return true;
        }

        public bool Mkdirs()
        {
            if (Exists())
                return false;
            Directory.CreateDirectory(AbsolutePath);
            return true;
        }

        public bool Delete()
        {
            if (System.IO.File.Exists(AbsolutePath)) System.IO.File.Delete(AbsolutePath);
            else if (Directory.Exists(AbsolutePath)) Directory.Delete(AbsolutePath);
            else return false;
            return true;
        }

        public override string ToString() => AbsolutePath;
    }

    public class FileOutputStream
    {
        readonly FileStream stream;

        public FileOutputStream(File file) { stream = new FileStream(file.AbsolutePath, FileMode.Create, FileAccess.Write); }

        public void Write(byte[] buffer) => stream.Write(buffer, 0, buffer.Length);

        public void Flush() => stream.Flush();

        public void Close() => stream.Dispose();
    }
}

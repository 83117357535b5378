// Stand-in device (part): the Android platform services Xamarin.Forms asks for (Forms.Init's part): the UI thread,
// timers, named sizes, system styles, opened URIs, streams and the app's isolated storage.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Stubs.Device
{
    public class StandInPlatform : IPlatformServices
    {
        static readonly HttpClient Http = new HttpClient();
        readonly UiLoop _loop;

        public StandInPlatform(UiLoop loop) { _loop = loop; }

        /// <summary>The folder behind the app's isolated storage.</summary>
        public static string StorageFolder = Path.Combine(Path.GetTempPath(), "lorvebex-storage");

        /// <summary>Forms.Init on the stand-in platform: the platform services, the phone idiom, the screen and the system styles.</summary>
        public static void Init(UiLoop loop)
        {
            Xamarin.Forms.Device.PlatformServices = new StandInPlatform(loop);
            Xamarin.Forms.Device.SetIdiom(TargetIdiom.Phone);
            Xamarin.Forms.Device.SetFlowDirection(FlowDirection.LeftToRight);
            Xamarin.Forms.Device.Info = new PhoneInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            Ticker.SetDefault(new LoopTicker(loop));
        }

        public bool IsInvokeRequired => !_loop.IsOnLoop;

        /// <summary>
        /// Always Light here, whereas Android reports the theme from the phone's night-mode
        /// setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Xamarin.Forms.Device.Android;

        public void BeginInvokeOnMainThread(Action action) => _loop.Post(action);

        public void StartTimer(TimeSpan interval, Func<bool> callback) => _loop.StartTimer(interval, callback);

        public Ticker CreateTicker() => new LoopTicker(_loop);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        // Android's text appearances in sp: small 14, medium 18, large 22, micro = small - (medium - small).
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 18;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default:
                    if (targetElementType != null && (typeof(Entry).IsAssignableFrom(targetElementType) || typeof(Editor).IsAssignableFrom(targetElementType) || typeof(SearchBar).IsAssignableFrom(targetElementType)))
                        return 18;
                    return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await Http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            Directory.CreateDirectory(StorageFolder);
            return new FolderStorage(StorageFolder);
        }

        /// <summary>
        /// Only records the URI through DeviceOutput; Android starts an activity to open it.
        /// </summary>
        public void OpenUriAction(Uri uri) => DeviceOutput.OpenedUri(uri.ToString());

        public void QuitApplication() => DeviceOutput.Print("[device] the app quit");

        // No native views: a text is measured at about half its font size per character, one line high.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text ?? "";
            double fontSize = (view as Label)?.FontSize ?? (view as Button)?.FontSize ?? (view as Entry)?.FontSize ?? 14;
            var size = new Size(Math.Min(text.Length * fontSize * 0.5, double.IsInfinity(widthConstraint) ? double.MaxValue : widthConstraint), fontSize * 1.4);
            return new SizeRequest(size, size);
        }

        sealed class PhoneInfo : DeviceInfo
        {
            /// <summary>
            /// A fixed 360 by 640 phone at scale 3; on Android these values come from the display
            /// metrics.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        /// <summary>The ticker behind Forms animations: a 16 ms timer on the UI loop while animations run.</summary>
        sealed class LoopTicker : Ticker
        {
            readonly UiLoop _loop;
            int _generation;

            public LoopTicker(UiLoop loop) { _loop = loop; }

            protected override void EnableTimer()
            {
                int generation = ++_generation;
                _loop.StartTimer(TimeSpan.FromMilliseconds(16), () =>
                {
                    if (generation != _generation)
                        return false;
                    // Each tick counts as exactly 16 ms; Android's ticker lets Forms measure the
                    // time that has actually passed.
                    SendSignals(16);
                    return generation == _generation;
                });
            }

            protected override void DisableTimer() => _generation++;
        }

        /// <summary>The system styles (Xamarin.Forms.Device.Styles) a phone offers to DynamicResource.</summary>
        public sealed class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                var dictionary = new ResourceDictionary();
                dictionary[Xamarin.Forms.Device.Styles.TitleStyleKey] = LabelStyle(24);
                dictionary[Xamarin.Forms.Device.Styles.SubtitleStyleKey] = LabelStyle(16);
                dictionary[Xamarin.Forms.Device.Styles.BodyStyleKey] = LabelStyle(16);
                dictionary[Xamarin.Forms.Device.Styles.CaptionStyleKey] = LabelStyle(12);
                dictionary[Xamarin.Forms.Device.Styles.ListItemTextStyleKey] = LabelStyle(18);
                dictionary[Xamarin.Forms.Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(14);
                return dictionary;
            }

            static Style LabelStyle(double size)
            {
                var style = new Style(typeof(Label));
                style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = size });
                return style;
            }
        }

        sealed class FolderStorage : IIsolatedStorageFile
        {
            readonly string _root;

            public FolderStorage(string root) { _root = root; }

            string Full(string path) => Path.Combine(_root, path);

            public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
                => Task.FromResult<Stream>(new FileStream(Full(path), mode, access));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
                => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }
}

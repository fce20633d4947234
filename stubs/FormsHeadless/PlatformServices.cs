// Stands in for what Xamarin.Forms.Platform.Android's Forms.Init installs: the platform services (main thread,
// timers, assemblies, named sizes, native sizes, streams, opening links), a phone's device info, the animation
// ticker and the system styles; and counts the HTTP requests in flight, so that idle means answered.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHeadless
{
    internal sealed class PlatformServices : IPlatformServices
    {
        private readonly MainLoop _loop;
        private readonly Assembly[] _assemblies;

        public PlatformServices(MainLoop loop, Assembly[] assemblies)
        {
            _loop = loop;
            _assemblies = assemblies;
        }

        public bool IsInvokeRequired => !_loop.IsMainThread;

        /// <summary>
        /// RequestedTheme is always Light here, whereas Android's services report Dark or Light
        /// from the system's night mode setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => _loop.Post(_ => action(), null);

        public Ticker CreateTicker() => new LoopTicker(_loop);

        public Assembly[] GetAssemblies() => _assemblies;

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// The address goes through HeadlessWeb.MapUri first, and a failing status code throws from
        /// HttpClient.GetStreamAsync, whereas Android's services return a null stream for it.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => HeadlessWeb.Http.GetStreamAsync(HeadlessWeb.MapUri(uri), cancellationToken);

        // The application's own store, where UriImageSource caches the images it fetches: a folder in the temp folder.
        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStore(Path.Combine(Path.GetTempPath(), "jalvoria-app-store"));

        /// <summary>
        /// Android's services start a view intent for the address; here the address only goes to
        /// HeadlessPlatform.OnUriOpened.
        /// </summary>
        public void OpenUriAction(Uri uri) => HeadlessPlatform.OnUriOpened(uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback) => _loop.StartTimer(interval, callback);

        public void QuitApplication() => HeadlessPlatform.OnQuitRequested();

        /// <summary>What a native view would measure: a character about half the font size wide, text wrapped.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Android asks the renderer's native view to measure itself; here the size is
            // estimated from text length and font size, and views without text (other than input
            // views) get at most 40 by 40.
            string text = (view as Label)?.Text ?? (view as Label)?.FormattedText?.ToString() ?? (view as Button)?.Text ?? (view as InputView)?.Text;
            double font = (view as Label)?.FontSize ?? (view as Button)?.FontSize ?? 14;
            if (text == null && !(view is InputView))
            {
                return new SizeRequest(new Size(Math.Min(40, widthConstraint), Math.Min(40, heightConstraint)));
            }
            double textWidth = Math.Max(4, text?.Length ?? 0) * font * 0.55 + (view is Label ? 0 : 16);
            double width = Math.Min(textWidth, widthConstraint);
            return new SizeRequest(new Size(width, Math.Ceiling(textWidth / Math.Max(1, width)) * font * 1.3 + (view is Label ? 0 : 16)));
        }
    }

    /// <summary>A phone of 1080 x 2340 pixels at 2.75 pixels to the unit.</summary>
    internal sealed class PhoneInfo : DeviceInfo
    {
        /// <summary>
        /// These sizes are fixed, whereas Android's device info reads them from the display metrics
        /// and follows rotation.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 2340);

        public override Size ScaledScreenSize => new Size(1080 / ScalingFactor, 2340 / ScalingFactor);

        public override double ScalingFactor => 2.75;
    }

    /// <summary>The animation ticker: while animations run it signals every 16 ms on the main thread with four
    /// times the time elapsed, so animations end four times sooner than on a phone.</summary>
    internal sealed class LoopTicker : Ticker
    {
        private readonly MainLoop _loop;
        private int _generation;

        public LoopTicker(MainLoop loop)
        {
            _loop = loop;
        }

        protected override void EnableTimer()
        {
            int generation = ++_generation;
            var watch = Stopwatch.StartNew();
            _loop.StartTimer(TimeSpan.FromMilliseconds(16), () =>
            {
                if (generation == _generation)
                {
                    SendSignals((int)watch.ElapsedMilliseconds * 4);
                    watch.Restart();
                }
                return generation == _generation;
            }, background: true);
        }

        protected override void DisableTimer() => _generation++;
    }

    /// <summary>The platform's system styles (Device.Styles), which Application's constructor asks for.</summary>
    internal sealed class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            // These are fixed font sizes in Label styles, whereas Android's provider builds these
            // styles from the theme's text appearances.
            var resources = new ResourceDictionary();
            var sizes = new Dictionary<string, double>
            {
                [Device.Styles.TitleStyleKey] = 24,
                [Device.Styles.SubtitleStyleKey] = 16,
                [Device.Styles.BodyStyleKey] = 14,
                [Device.Styles.CaptionStyleKey] = 12,
                [Device.Styles.ListItemTextStyleKey] = 16,
                [Device.Styles.ListItemDetailTextStyleKey] = 14,
            };
            foreach (var size in sizes)
            {
                var style = new Style(typeof(Label));
                style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = size.Value });
                resources[size.Key] = style;
            }
            return resources;
        }
    }

    /// <summary>Counts HttpClient requests in flight in this process (HttpClient's diagnostic events).</summary>
    internal sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        private static int _inFlight;

        public static int InFlight => Math.Max(0, Volatile.Read(ref _inFlight));

        public static void Start() => DiagnosticListener.AllListeners.Subscribe(new HttpWatch());

        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
            {
                listener.Subscribe(this, name => name == "System.Net.Http.Request" || name == "System.Net.Http.Response");
            }
        }

        public void OnNext(KeyValuePair<string, object> value)
        {
            if (value.Key == "System.Net.Http.Request")
            {
                Interlocked.Increment(ref _inFlight);
            }
            else if (value.Key == "System.Net.Http.Response")
            {
                Interlocked.Decrement(ref _inFlight);
            }
        }

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }
    }

    /// <summary>The application's isolated store as a folder: paths are relative to it.</summary>
    internal sealed class FolderStore : IIsolatedStorageFile
    {
        private readonly string _root;

        public FolderStore(string root)
        {
            _root = root;
            Directory.CreateDirectory(root);
        }

        private string Full(string path) => Path.Combine(_root, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }
}

// Stand-in for Xamarin.Forms.Platform.Android's start-up: Forms.Init gives Xamarin.Forms its platform services (timers,
// the one main thread, the app's assemblies for DependencyService) and system resources; FormsAppCompatActivity loads
// the Application, sends its lifecycle and hands page alerts, action sheets and prompts to the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Host;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        private static object _subscriber;

        [Obsolete("Context is obsolete as of version 2.5. Please use a local context instead.")]
        public static global::Android.Content.Context Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
#pragma warning disable CS0618
            Context = activity;
#pragma warning restore CS0618
            Device.PlatformServices = new AndroidPlatformServices(activity.GetType().Assembly);
            Device.Info = new AndroidDeviceInfo();
            // The idiom is always Phone, while Xamarin.Forms on Android picks Tablet for large
            // screens.
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlowDirection(FlowDirection.LeftToRight);
            DependencyService.Register<ISystemResourcesProvider, ResourcesProvider>();
            if (_subscriber == null)
            {
                var subscriber = _subscriber = new object();
                // No dialog is shown; the arguments of each alert, action sheet or prompt are only
                // added to Phone.Dialogs for the host.
                MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, "Xamarin.SendAlert", (_, a) => Phone.Dialogs.Add(a));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, "Xamarin.ShowActionSheet", (_, a) => Phone.Dialogs.Add(a));
                MessagingCenter.Subscribe<Page, PromptArguments>(subscriber, "Xamarin.ShowPrompt", (_, a) => Phone.Dialogs.Add(a));
            }
            IsInitialized = true;
        }

        private sealed class AndroidDeviceInfo : DeviceInfo
        {
            /// <summary>
            /// Fixed screen sizes and scale, while Android reads them from the display.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(540, 960);
            public override double ScalingFactor => 2;
        }

        private sealed class ResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                var resources = new ResourceDictionary();
                foreach (var (key, size) in new[] { (Device.Styles.BodyStyleKey, 16.0), (Device.Styles.TitleStyleKey, 24.0), (Device.Styles.SubtitleStyleKey, 16.0),
                    (Device.Styles.CaptionStyleKey, 12.0), (Device.Styles.ListItemTextStyleKey, 16.0), (Device.Styles.ListItemDetailTextStyleKey, 14.0) })
                {
                    var style = new Style(typeof(Label));
                    style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = size });
                    resources[key] = style;
                }
                return resources;
            }
        }

        private sealed class AndroidPlatformServices : IPlatformServices
        {
            private readonly Assembly _appAssembly;

            public AndroidPlatformServices(Assembly appAssembly) { _appAssembly = appAssembly; }

            public bool IsInvokeRequired => !Phone.MainThread.IsCurrent;
            /// <summary>
            /// Always Light, whatever the system's night mode.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => Phone.MainThread.BeginInvoke(action);

            public Ticker CreateTicker() => new AndroidTicker();

            /// <summary>The loaded assemblies and those the app references, so that DependencyService finds every [assembly: Dependency].</summary>
            public Assembly[] GetAssemblies()
            {
                var result = AppDomain.CurrentDomain.GetAssemblies().ToList();
                var pending = new Queue<Assembly>(new[] { _appAssembly });
                while (pending.Count > 0)
                {
                    foreach (var name in pending.Dequeue().GetReferencedAssemblies())
                    {
                        if (name.Name.StartsWith("System") || name.Name.StartsWith("Microsoft") || name.Name == "netstandard" || result.Any(a => a.GetName().Name == name.Name))
                        {
                            continue;
                        }
                        try
                        {
                            var assembly = Assembly.Load(name);
                            result.Add(assembly);
                            pending.Enqueue(assembly);
                        }
                        catch (IOException)
                        {
                        }
                    }
                }
                return result.ToArray();
            }

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
                size switch
                {
                    NamedSize.Micro => 10,
                    NamedSize.Small => 14,
                    NamedSize.Medium => 17,
                    NamedSize.Large => 22,
                    NamedSize.Body => 16,
                    NamedSize.Header => 96,
                    NamedSize.Title => 24,
                    NamedSize.Subtitle => 16,
                    NamedSize.Caption => 12,
                    _ => 14,
                };

            /// <summary>
            /// Every name gives Color.Default, while Android looks the name up among its system
            /// colors.
            /// </summary>
            public Color GetNamedColor(string name) => Color.Default;

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                using var client = new HttpClient();
                var response = await client.GetAsync(uri, cancellationToken).ConfigureAwait(false);
                return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false) : null;
            }

            public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStorage(Phone.Folder("files"));

            public void OpenUriAction(Uri uri)
            {
                var intent = new global::Android.Content.Intent(global::Android.Content.Intent.ActionView) { Data = global::Android.Net.Uri.Parse(uri.OriginalString) };
                global::Android.App.Application.Context.StartActivity(intent);
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => Phone.MainThread.BeginInvoke(() =>
                {
                    if (!callback())
                    {
                        timer.Dispose();
                    }
                }), null, interval, interval);
            }

            /// <summary>
            /// Only logs; Android finishes the activity.
            /// </summary>
            public void QuitApplication() => Phone.Log("quit application");

            /// <summary>
            /// Always a zero size; nothing is measured, unlike Android, which measures the native
            /// view.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
        }

        private sealed class AndroidTicker : Ticker
        {
            private Timer _timer;

            /// <summary>
            /// Signals come from a thread-pool timer every 16 ms posted to Phone.MainThread, not
            /// from the display's frame callbacks as on Android.
            /// </summary>
            protected override void EnableTimer() =>
                _timer = new Timer(_ => Phone.MainThread.BeginInvoke(() => SendSignals()), null, 16, 16);

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        private sealed class FolderStorage : IIsolatedStorageFile
        {
            private readonly string _root;
            public FolderStorage(string root) { _root = root; }
            private string Full(string path) => Path.Combine(_root, path);
            public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(Full(path), mode, access));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
        }
    }
}

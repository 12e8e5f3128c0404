// The device state behind the Android stand-in: the app's data and assets folders, one main thread that the host pumps,
// and what the app hands to the system (started activities, broadcasts, toasts, notifications, alarms, open dialogs).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Android.Host
{
    public static class Phone
    {
        private static string _dataFolder;
        private static string _assetsFolder;

        /// <summary>The app's data folder: NORBEVIO_DATA, else a folder under the user's home.</summary>
        public static string DataFolder
        {
            get => _dataFolder ??= Environment.GetEnvironmentVariable("NORBEVIO_DATA")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".norbevio");
            set => _dataFolder = value;
        }

        /// <summary>The app's bundled assets: NORBEVIO_ASSETS, else 005_NorbeVioDroid/Assets found above the program.</summary>
        public static string AssetsFolder
        {
            get => _assetsFolder ??= Environment.GetEnvironmentVariable("NORBEVIO_ASSETS") ?? FindAssets();
            set => _assetsFolder = value;
        }

        public static string PackageName { get; set; } = "com.norvidex.handyman";
        public static string VersionName { get; set; } = "1.0.0";

        public static MainThread MainThread { get; } = new MainThread();

        public static TextWriter Output { get; set; } = Console.Out;

        public static List<Content.Intent> StartedActivities { get; } = new List<Content.Intent>();
        public static List<Content.Intent> Broadcasts { get; } = new List<Content.Intent>();
        public static List<string> Toasts { get; } = new List<string>();
        public static Dictionary<int, App.Notification> Notifications { get; } = new Dictionary<int, App.Notification>();
        public static List<(App.PendingIntent Operation, long TriggerAtMillis)> Alarms { get; } = new List<(App.PendingIntent, long)>();

        /// <summary>Alerts, action sheets and prompts the app shows and that wait for an answer.</summary>
        public static List<object> Dialogs { get; } = new List<object>();

        public static bool MovedToBack { get; set; }

        public static void Log(string text) => Output?.WriteLine("[device] " + text);

        internal static string Folder(params string[] parts)
        {
            var path = Path.Combine(DataFolder, Path.Combine(parts));
            Directory.CreateDirectory(path);
            return path;
        }

        private static string FindAssets()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var candidate = Path.Combine(dir.FullName, "005_NorbeVioDroid", "Assets");
                if (Directory.Exists(candidate))
                {
                    return candidate;
                }
            }
            return Path.Combine(AppContext.BaseDirectory, "Assets");
        }
    }

    /// <summary>The one UI thread: work posted to it runs when the host pumps.</summary>
    public class MainThread : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();

        public Thread Thread { get; private set; }

        public bool IsCurrent => Thread.CurrentThread == Thread;

        /// <summary>Makes the calling thread the main thread.</summary>
        public void Attach()
        {
            Thread = Thread.CurrentThread;
            SetSynchronizationContext(this);
        }

        public override void Post(SendOrPostCallback d, object state) => _queue.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }
            using var done = new ManualResetEventSlim();
            Exception error = null;
            _queue.Add(() =>
            {
                try { d(state); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            });
            done.Wait();
            if (error != null) throw error;
        }

        public override SynchronizationContext CreateCopy() => this;

        public void BeginInvoke(Action action) => _queue.Add(action);

        /// <summary>Runs posted work until none has come for <paramref name="idle"/>, or <paramref name="limit"/> has passed.</summary>
        public void Pump(TimeSpan idle, TimeSpan limit)
        {
            var end = DateTime.UtcNow + limit;
            while (DateTime.UtcNow < end)
            {
                var wait = end - DateTime.UtcNow;
                if (!_queue.TryTake(out var action, wait < idle ? wait : idle))
                {
                    return;
                }
                Run(action);
            }
        }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Phone.Log("unhandled exception on the main thread: " + e);
            }
        }
    }
}

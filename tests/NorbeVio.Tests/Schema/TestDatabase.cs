/*
 * Gives the tests a working Xamarin.Forms platform and a per-process SQLite file, registering both
 * once. Between tests it empties that file while the Dal's Controller is stopped.
 */
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces.Base;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NorbeVio.Tests.Schema
{
    /// <summary>
    /// Points the Dal's one shared connection at a file under the test's temp folder and lets a
    /// test start from an empty database. Tests that touch the database share the collection
    /// below, since the connection and its file are one per process.
    /// </summary>
    public static class TestDatabase
    {
        /// <summary>
        /// The collection name that database tests put in their [Collection] attribute, so xUnit
        /// runs them one after another.
        /// </summary>
        public const string Collection = "Database";

        /// <summary>
        /// Guards the one-time registration in case StartEmpty is called from several threads at
        /// once.
        /// </summary>
        private static readonly object Lock = new object();
        private static bool _initialized;

        public static void StartEmpty()
        {
            lock (Lock)
            {
                if (!_initialized)
                {
                    // Platform services that are already installed, for example by Forms.Init, are
                    // kept rather than replaced.
                    if (!IsPlatformSet())
                    {
                        Device.PlatformServices = new TestPlatformServices();
                    }
                    // Registered so that a DependencyService lookup of ISqLitePerPlatform yields
                    // TestSqLite.
                    DependencyService.Register<ISqLitePerPlatform, TestSqLite>();
                    _initialized = true;
                }
            }

            // The connection is stopped first so nothing holds the file open while it is
            // truncated. An empty file then opens as a new database with version 0, and Start
            // reopens it.
            Controller.Stop();
            File.WriteAllBytes(Controller.SqliteFilePath, Array.Empty<byte>());
            Controller.Start();
        }

        private static bool IsPlatformSet()
        {
            try
            {
                // When nothing is set, the getter may throw InvalidOperationException instead of
                // returning null; both cases count as unset.
                return Device.PlatformServices != null;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        public class TestSqLite : ISqLitePerPlatform
        {
            /// <summary>
            /// The process id in the file name gives each test process its own database file. The
            /// value is computed once per process.
            /// </summary>
            private static readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "NorbeVio.Tests", "Handyman-" + Environment.ProcessId + ".sqlite");

            public string GetDbFilePath()
            {
                // The folder is created on every call; CreateDirectory does nothing if it already
                // exists.
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
                return Path;
            }
        }

        /// <summary>
        /// Runs main-thread work inline on the calling thread, returns fixed values for sizes,
        /// colours and hashes, and throws NotSupportedException for timers' tickers, streams,
        /// storage and URIs.
        /// </summary>
        private class TestPlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;
            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
            public string RuntimePlatform => Device.Android;
            public void BeginInvokeOnMainThread(Action action) => action();
            public Ticker CreateTicker() => throw new NotSupportedException();
            public System.Reflection.Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => input;
            public string GetMD5Hash(string input) => input;
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void StartTimer(TimeSpan interval, Func<bool> callback) { }
            public void QuitApplication() { }
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
        }
    }
}

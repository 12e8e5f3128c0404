using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Host;
using Microsoft.AppCenter.Crashes;
using NorbeVio.Bll.Managers;
using NorbeVio.Core.Composition;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Droid;
using NorbeVio.Tests.Schema;
using Xamarin.Forms;
using Xunit;

// Xamarin.Forms, the Android stand-in's main thread and the Dal's connection are one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorbeVio.Tests.Support
{
    /// <summary>
    /// The app as MainActivity composes it: Forms.Init with a running main thread, a fresh database
    /// upgraded by DatabaseUpgradeManager, then App (its App.xaml resources and its container).
    /// Use it as IClassFixture&lt;AppFixture&gt; or build one per test and dispose it.
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        private static bool _applicationCreated;

        public AppFixture()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("NORBEVIO_DATA")))
            {
                Environment.SetEnvironmentVariable("NORBEVIO_DATA", Path.Combine(Path.GetTempPath(), "NorbeVio.Tests", "App-" + Guid.NewGuid().ToString("N")));
            }
            Phone.DataFolder = Environment.GetEnvironmentVariable("NORBEVIO_DATA");
            if (!_applicationCreated)
            {
                new MainApplication(IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer).OnCreate();
                using (var attached = new ManualResetEventSlim())
                {
                    new Thread(() =>
                    {
                        Phone.MainThread.Attach();
                        attached.Set();
                        while (true)
                        {
                            Phone.MainThread.Pump(TimeSpan.FromHours(1), TimeSpan.FromHours(1));
                        }
                    }) { IsBackground = true, Name = "main" }.Start();
                    attached.Wait();
                }
                _applicationCreated = true;
            }

            try
            {
                var activity = new MainActivity();
                Forms.Init(activity, null);
                foreach (var dependency in activity.GetType().Assembly.GetCustomAttributesData().Where(a => a.AttributeType == typeof(DependencyAttribute)))
                {
                    typeof(DependencyService).GetMethod(nameof(DependencyService.Register), 1, Type.EmptyTypes)
                        .MakeGenericMethod((Type)dependency.ConstructorArguments[0].Value).Invoke(null, null);
                }
                DependencyService.Register<Poz1.NFCForms.Abstract.INfcForms, Poz1.NFCForms.CustomNfcForms>();

                TestDatabase.StartEmpty();
                var upgrade = new DatabaseUpgradeManager();
                upgrade.ExecuteQueries(upgrade.ReadQueriesFromScriptFiles(_ => { }, 0.2, out _), _ => { }, 0.8);

                App = OnMainThread(() => new App());
                Application.Current = App;
                Container = (UnityContainerWrapper)typeof(App).GetField("_container", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(App);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public App App { get; }

        /// <summary>The container App.xaml.cs registered (Core, Dal, Bll, Sync and the app's registrations).</summary>
        public UnityContainerWrapper Container { get; }

        public T Resolve<T>() => Container.Resolve<T>();

        /// <summary>
        /// Resolves the view model and initializes it with its navigation context as NavigationService
        /// does; an exception its initialization logs fails the call (not a late unobserved task
        /// exception, which may come from an earlier test's background work).
        /// </summary>
        public async Task<TViewModel> InitializeAsync<TViewModel, TContext>(TContext context = null)
            where TViewModel : ContentViewModel<TContext>
            where TContext : class
        {
            var viewModel = Container.Resolve<TViewModel>();
            int logged;
            lock (Crashes.TrackedErrors) logged = Crashes.TrackedErrors.Count;
            await (Task)typeof(ContentViewModel<TContext>)
                .GetMethod("InitializeAsyncInternal", BindingFlags.NonPublic | BindingFlags.Instance, new[] { typeof(TContext) })
                .Invoke(viewModel, new object[] { context });
            lock (Crashes.TrackedErrors)
            {
                var error = Crashes.TrackedErrors.Skip(logged)
                    .Where(e => e.Value == null || !e.Value.TryGetValue("Method", out var method) || method != "UnobservedTaskException")
                    .Select(e => e.Key).FirstOrDefault();
                if (error != null)
                {
                    throw new InvalidOperationException(typeof(TViewModel).Name + " failed to initialize", error);
                }
            }
            return viewModel;
        }

        public T OnMainThread<T>(Func<T> func) => Device.InvokeOnMainThreadAsync(func).GetAwaiter().GetResult();

        public void OnMainThread(Action action) => Device.InvokeOnMainThreadAsync(action).GetAwaiter().GetResult();

        public void Dispose()
        {
            (Container?.Resolve<INavigationService>() as IDisposable)?.Dispose();
        }
    }
}

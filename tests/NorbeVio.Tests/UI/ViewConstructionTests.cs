using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AndroidHost;
using NorbeVio.Core.Composition;
using Xamarin.Forms;
using Xunit;
using Device = AndroidHost.Device;

namespace NorbeVio.Tests.UI
{
    /// <summary>
    /// Starts the app the way the host does (Forms.Init, then the application with its App.xaml
    /// resources), then builds every page and content view of the UI assembly and resolves every
    /// view model the view model locator maps.
    /// </summary>
    [Collection("Droid")]
    public class ViewConstructionTests
    {
        [Fact]
        public void EveryPageAndContentViewIsBuiltFromItsXaml()
        {
            var device = LaunchApp();
            var failures = new List<string>();
            foreach (var type in ViewTypes())
            {
                OnMainThread(device, () =>
                {
                    try
                    {
                        Activator.CreateInstance(type);
                    }
                    catch (Exception e)
                    {
                        failures.Add(type.FullName + ": " + Describe(e));
                    }
                });
            }

            Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures));
        }

        [Fact]
        public void EveryViewModelTheLocatorMapsIsResolved()
        {
            var device = LaunchApp();
            var wrapper = (UnityContainerWrapper)typeof(ViewModelLocator)
                .GetField("_container", BindingFlags.NonPublic | BindingFlags.Static)
                .GetValue(null);
            var viewModelTypes = ((IDictionary)typeof(UnityContainerWrapper)
                    .GetField("_viewModelByView", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(wrapper))
                .Values.Cast<Type>().Distinct().ToList();
            Assert.NotEmpty(viewModelTypes);

            var failures = new List<string>();
            foreach (var viewModelType in viewModelTypes)
            {
                OnMainThread(device, () =>
                {
                    try
                    {
                        Assert.IsAssignableFrom(viewModelType, wrapper.Resolve(viewModelType));
                    }
                    catch (Exception e)
                    {
                        failures.Add(viewModelType.FullName + ": " + Describe(e));
                    }
                });
            }

            Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures));
        }

        /// <summary>
        /// Pages and views of the UI assembly that load XAML or build their own layout in
        /// InitializeComponent and can be made without arguments.
        /// </summary>
        private static IEnumerable<Type> ViewTypes()
        {
            return typeof(NorbeVio.App).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && !t.ContainsGenericParameters
                            && (typeof(Page).IsAssignableFrom(t) || typeof(View).IsAssignableFrom(t))
                            && t.GetConstructor(Type.EmptyTypes) != null
                            && t.GetMethod("InitializeComponent", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) != null)
                .OrderBy(t => t.FullName);
        }

        private static Device LaunchApp()
        {
            var data = Path.Combine(Path.GetTempPath(), "norbevio-ui-" + Guid.NewGuid().ToString("N"));
            var device = new Device(data, new StringWriter());
            device.Launch();
            Assert.NotNull(Application.Current);
            return device;
        }

        private static void OnMainThread(Device device, Action action)
        {
            var done = false;
            device.Post(() =>
            {
                action();
                done = true;
            });
            var end = DateTime.UtcNow.AddSeconds(30);
            while (!done && DateTime.UtcNow < end)
            {
                device.Pump(TimeSpan.FromMilliseconds(50));
            }
            Assert.True(done, "the main thread did not run the step in time");
        }

        private static string Describe(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            return e.GetType().Name + ": " + e.Message;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Composition;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Models;
using NorbeVio.Tests.Support;
using Xamarin.Forms;
using Xunit;

namespace NorbeVio.Tests.UI
{
    /// <summary>
    /// With the app as MainActivity composes it (Forms.Init, then App with its App.xaml resources
    /// and container), every page and content view of the UI assembly is built from its XAML and
    /// every view model the view model locator maps is resolved.
    /// </summary>
    public class ViewConstructionTests : IClassFixture<AppFixture>
    {
        private readonly AppFixture _app;

        public ViewConstructionTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// A view the locator maps is built as NavigationService builds it (from the container, for
        /// its view model); any other is built as a XAML parent builds it.
        /// </summary>
        [Fact]
        public void EveryPageAndContentViewIsBuiltFromItsXaml()
        {
            var viewModelByView = Map("_viewModelByView");
            var types = typeof(App).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && !t.ContainsGenericParameters
                            && (typeof(Page).IsAssignableFrom(t) || typeof(View).IsAssignableFrom(t))
                            && (t.GetConstructor(Type.EmptyTypes) != null || viewModelByView.ContainsKey(t))
                            && t.GetMethod("InitializeComponent", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) != null)
                .OrderBy(t => t.FullName)
                .ToList();
            Assert.NotEmpty(types);

            var failures = types
                .Select(type => Failure(type, () => _app.OnMainThread(() => viewModelByView.TryGetValue(type, out var viewModelType)
                    ? _app.Container.ResolveViewFor(viewModelType)
                    : Activator.CreateInstance(type))))
                .Where(failure => failure != null)
                .ToList();

            Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures));
        }

        /// <summary>
        /// As after the first sync, the signed-in employee and the user's store exist.
        /// </summary>
        [Fact]
        public void EveryViewModelTheLocatorMapsIsResolved()
        {
            using (var controller = new Controller())
            {
                controller.Context.InsertOrReplace(new Ansatte { IdAns = 1, Navn = "Ola Nordmann" });
                controller.Context.InsertOrReplace(new Lager { LagerNr = 10, LagerNavn = "Bil 1" });
            }
            var settingsManager = _app.Resolve<ISettingsManager>();
            var settings = settingsManager.GetSettings();
            settings.IdAns = 1;
            settings.LagerNr = 10;
            settingsManager.UpdateSettings(settings);
            var viewModelTypes = Map("_viewModelByView").Values.Distinct().ToList();
            Assert.NotEmpty(viewModelTypes);

            var failures = viewModelTypes
                .Select(type => Failure(type, () => Assert.IsAssignableFrom(type, _app.Container.Resolve(type))))
                .Where(failure => failure != null)
                .ToList();

            Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures));
        }

        private Dictionary<Type, Type> Map(string field)
        {
            return (Dictionary<Type, Type>)typeof(UnityContainerWrapper)
                .GetField(field, BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(_app.Container);
        }

        private static string Failure(Type type, Action action)
        {
            try
            {
                action();
                return null;
            }
            catch (Exception e)
            {
                var cause = e.GetBaseException();
                return type.FullName + ": " + cause.GetType().Name + ": " + cause.Message + " " + cause.StackTrace?.Split('\n')[0].Trim();
            }
        }
    }
}

using System;
using System.Reflection;
using System.Threading.Tasks;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Models;
using NorbeVio.Services.UrlHandlingService;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using Xunit;

namespace NorbeVio.Tests.Jobs.Other
{
    /// <summary>
    /// Job 78: app links (handyman://...) reach App.OnAppLinkRequestReceived, which hands them to
    /// UrlHandlingService; before the first page the result is kept for the start.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class AppLinkJobTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each fact, so every test gets its own fixture, and
        /// Dispose releases it.
        /// </summary>
        private readonly AppFixture _app = new AppFixture();

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// Returns the parse result the app stored for startup, or null when the link produced
        /// none.
        /// </summary>
        private UrlParseResult StartWith(string link)
        {
            _app.App.SendOnAppLinkRequestReceived(new Uri(link));
            // Reads the private field by name through reflection. If the field is renamed,
            // GetField returns null and this line throws.
            return (UrlParseResult)typeof(App).GetField("_startupUrlParseResult", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_app.App);
        }

        [Fact]
        public void Job78_SettingsLinkStoresTheSyncServerAndLeadsToSync()
        {
            // The address and port arrive as query values, and port is parsed from the text "1301"
            // into the integer 1301.
            var result = StartWith("handyman://settings?syncaddress=127.0.0.1&port=1301");

            var settings = Assert.IsType<UrlParseResultSettings>(result);
            Assert.Equal(("127.0.0.1", 1301), (settings.Address, settings.Port));
            var preferences = _app.Resolve<ISharedPreferences>();
            // Parsing alone already writes the server into the first sync slot of the preferences.
            Assert.Equal(("127.0.0.1", 1301), (preferences.SyncIpAddress1, preferences.SyncPort1));
        }

        [Fact]
        public async Task SettingsLinkOnARunningAppOpensTheSyncAtOnce()
        {
            // LayoutNavigator replaces the recording navigator with one that also answers the
            // layout model, so the handler can hide the main menu.
            var screen = JobScreen.Install(_app);
            OtherJobTests.LayoutNavigator.Install(_app, screen);

            await _app.Resolve<IUrlHandlingService>().HandleUrl(new Uri("handyman://settings?syncaddress=localhost&port=1302"), true);

            // The resolved service is the LayoutNavigator registered above, so the cast to its
            // JobScreen.Navigator base succeeds.
            var navigation = (JobScreen.Navigator)(object)_app.Resolve<NorbeVio.Core.Navigation.INavigationService>();
            // Last holds the most recent recorded navigation call: the method name and the view
            // model type.
            Assert.Equal(("NavigateToRootAsync", typeof(NorbeVio.Content.Sync.SyncViewModel)), (navigation.Last.Method, navigation.Last.ViewModel));
            Assert.Equal(("localhost", 1302), (_app.Resolve<ISharedPreferences>().SyncIpAddress1, _app.Resolve<ISharedPreferences>().SyncPort1));
        }

        [Fact]
        public void OrderLinkKeepsTheOrderIdentifier()
        {
            var result = StartWith("handyman://order?id=5001");

            // The identifier stays the string "5001" and is not converted to a number.
            Assert.Equal("5001", Assert.IsType<UrlParseResultOrder>(result).ID);
        }

        [Fact]
        public void HoursLinkResolvesTheSalaryCodeByItsBackOfficeId()
        {
            using (var controller = new Controller())
            {
                // The order and the salary code must exist in the database before the link is
                // parsed, because both are looked up there.
                controller.Context.Insert(new Ordre { IdOrdre = 5001, Ordrenummer = "5001", Tilstand = NorbeVio.Dal.Enums.OrderStatus.OrderStatusUnchangedTA });
                controller.Context.Insert(new LonnsArt { IdLonn = 7, IdBaksystem = "T100", Beskrivelse = "Normal time" });
            }

            // The link uses code "t100" while the stored back-office id is "T100", so the expected
            // match on IdLonn 7 means the lookup ignores case.
            var result = StartWith("handyman://hours?code=t100&quantity=2.5&orderid=5001&grouping1=A");

            var hours = Assert.IsType<UrlParseResultHours>(result);
            // Traced values: code t100 gives salary code 7, quantity "2.5" gives 2.5, orderid
            // gives 5001, and grouping1 keeps "A".
            Assert.Equal((7, 2.5, 5001, "A"), (hours.SalaryCode, hours.Quantity, hours.OrderId, hours.Grouping1));
        }

        [Fact]
        public void EquipmentLinkIsIgnoredWithoutTheServiceModuleLicence()
        {
            // The fixture sets up no service module licence, so the equipment link is dropped and
            // no startup result is stored.
            Assert.Null(StartWith("handyman://equipment?serialnumber=SN-1"));
        }
    }
}

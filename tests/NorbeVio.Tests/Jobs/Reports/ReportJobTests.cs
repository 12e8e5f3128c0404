/*
 * Builds the order summary and hours summary report view models on seeded data and checks the XML
 * they hand to the report template. The constructor seeds order 5301 with one material line and
 * 7.5 hours today. It also adds a timesheet entry two months back, which only a widened filter
 * should reach. CompanyTemplates puts the template files in place before each report is opened.
 * ReportXml and Job 52 read private fields of the report view models' base type by reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers.Reports;
using NorbeVio.Content;
using NorbeVio.Content.HoursSummaryReport;
using NorbeVio.Content.OrderSummaryReport;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using Xunit;

namespace NorbeVio.Tests.Jobs.Reports
{
    /// <summary>
    /// Jobs 50 to 52: the order summary and hours summary reports and sending them. The XML the
    /// report managers build is checked.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class ReportJobTests : IDisposable
    {
        private readonly AppFixture _app = new AppFixture();
        private readonly JobScreen _screen;

        public ReportJobTests()
        {
            _screen = JobScreen.Install(_app);
            var today = DateTime.Today;
            using (var controller = new Controller())
            {
                controller.Context.Insert(new Ansatte { IdAns = 1, Navn = "Ola Nordmann", IdBaksystem = "A1" });
                controller.Context.Insert(new LonnsArt { IdLonn = 1, Beskrivelse = "Normaltid", IdBaksystem = "100" });
                controller.Context.Insert(new Ordre { IdOrdre = 5301, Ordrenummer = "5301", Tilstand = OrderStatus.OrderStatusUnchangedTA, KundeNavn = "Hansen Bygg AS", Hovedeier = true, Kontakt = "Kari Hansen", ContactEmail = "kari@hansenbygg.no" });
                controller.Context.Insert(new Materiell { IdMatr = 1, OrdreNummer = 5301, VareNummer = "1000123", Beskrivelse = "Kabel PFSP 3x2,5", Antall = 10, Pris = 25 });
                controller.Context.Insert(new TidAnnet { IdTid = 1, Ordrenummer = 5301, IdAns = 1, IdLonn = 1, Antall = 7.5, Dato = today.ToString("yyyy-MM-dd 07:00:00") });
                controller.Context.Insert(new Timeliste { IdOrdre = 5301, IdAns = 1, IdLonn = 1, Antall = 7.5, Dato = today.ToString("yyyy-MM-dd 07:00:00"), Info = "Montering i dag" });
                // This entry lies two months back, outside the hours summary's default period. Job
                // 51 expects it only after the filter is widened.
                controller.Context.Insert(new Timeliste { IdOrdre = 5301, IdAns = 1, IdLonn = 1, Antall = 4, Dato = today.AddMonths(-2).ToString("yyyy-MM-dd 07:00:00"), Info = "Befaring for lenge siden" });
            }
        }

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// A company's own report templates come from the office into the File table, and the
        /// report managers take those before the app's built-in assets.
        /// </summary>
        private static void CompanyTemplates(string report)
        {
            // The stylesheet wraps a copy of the whole input document in an HTML body, so
            // rendering keeps every element.
            const string xslt = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\">" +
                                "<xsl:template match=\"/\"><html><body><xsl:copy-of select=\"/\"/></body></html></xsl:template></xsl:stylesheet>";
            using (var controller = new Controller())
            {
                // Three files are added per report: an XSLT and a CSS file named after the report,
                // and a logo with a fixed name.
                foreach (var (name, content) in new[] { (report + "_report.xslt", xslt), (report + "_style.css", "body { }"), ("logo.png", "PNG logo") })
                {
                    // Every path carries FILE_TEMPLATE_PREFIX. Size is the string length, which
                    // equals the byte count here because all three contents are ASCII.
                    controller.Context.Insert(new NorbeVio.Dal.Models.File { FilePath = BaseReportManager.FILE_TEMPLATE_PREFIX + name, Content = Encoding.UTF8.GetBytes(content), Size = content.Length });
                }
            }
        }

        /// <summary>
        /// Reads the private _reportData field declared on the view model's direct base type. If
        /// that field sat anywhere else in the hierarchy, GetField would return null and the
        /// GetValue call would fail.
        /// </summary>
        private static XDocument ReportXml(object reportViewModel) =>
            XDocument.Parse(((ReportData)reportViewModel.GetType().BaseType.GetField("_reportData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(reportViewModel)).Xml);

        [Fact]
        public async Task Job50_OrderSummaryHoldsTheOrdersMaterialsAndHours()
        {
            CompanyTemplates("order_summary");
            var report = await _app.InitializeAsync<OrderSummaryReportViewModel, OrderSummaryReportViewModel.NavigationData>(new OrderSummaryReportViewModel.NavigationData(5301));

            var xml = ReportXml(report);
            Assert.Equal("Document", xml.Root.Name.LocalName);
            Assert.Contains("Hansen Bygg AS", xml.Root.Element("OrderInfo").ToString());
            Assert.Contains(xml.Root.Element("Materials").Elements(), m => m.ToString().Contains("Kabel PFSP 3x2,5"));
            Assert.Equal("7.5", xml.Root.Element("HoursCosts").Elements().Single().Attribute("Hours").Value);
        }

        [Theory]
        [InlineData(false, "1")]
        [InlineData(true, "0")]
        public async Task Job50_CompanyHidingPricesOverridesTheUsersChoice(bool companyHidesPrices, string showPrices)
        {
            CompanyTemplates("order_summary");
            // Sets the company's SkjulPriser setting against the user's local choice to show
            // material prices. false gives ShowPrices 1, and true gives 0 even with the user's
            // choice on.
            JobHelpers.ChangeSettings(_app, s => s.SkjulPriser = companyHidesPrices);
            var settingsManager = _app.Resolve<NorbeVio.Bll.Interfaces.ISettingsManager>();
            // The local settings are fetched, changed and written back before the report is
            // opened.
            var local = settingsManager.GetSettingsLocal();
            local.OrderSummaryFieldMaterialPrice = true;
            settingsManager.UpdateSettingsLocal(local);

            var report = await _app.InitializeAsync<OrderSummaryReportViewModel, OrderSummaryReportViewModel.NavigationData>(new OrderSummaryReportViewModel.NavigationData(5301));

            Assert.Equal(showPrices, ReportXml(report).Root.Element("Settings").Attribute("ShowPrices").Value);
        }

        [Fact]
        public async Task Job51_HoursSummaryCoversThePeriodAndTheFilterWidensIt()
        {
            CompanyTemplates("hours_summary");
            var report = await _app.InitializeAsync<HoursSummaryReportViewModel, HoursSummaryReportViewModel.NavigationData>(new HoursSummaryReportViewModel.NavigationData());

            var xml = ReportXml(report);
            Assert.Contains("Montering i dag", xml.ToString());
            Assert.DoesNotContain("Befaring for lenge siden", xml.ToString());

            // The filter command navigates to the filter screen with its parameters as context.
            // The test sets a range there and calls the submit callback itself.
            await ((CustomCommand)report.FilterCommand).ExecuteAwaitable(null);
            var filter = (HoursSummaryReportFilterParams)_screen.Navigation.Last.Context;
            // The range runs from three months ago to 23:59:59 today, because
            // AddDays(1).AddSeconds(-1) ends it one second before tomorrow.
            filter.Range = new NorbeVio.Bll.Models.DateRange { From = DateTime.Today.AddMonths(-3), To = DateTime.Today.AddDays(1).AddSeconds(-1) };
            await filter.SubmitCallback(filter);
            // Reactivating the report rebuilds its XML with the submitted range before the XML is
            // read again.
            await report.ReactivateAsync();

            Assert.Contains("Befaring for lenge siden", ReportXml(report).ToString());
        }
    
        /// <summary>
        /// Email goes to the order's contacts that have an address, with the report as a PDF.
        /// </summary>
        [Fact]
        public async Task Job52_ReportEmailIsForTheOrdersContactsAndNeedsThePdf()
        {
            CompanyTemplates("order_summary");
            using (var controller = new Controller())
            {
                // This contact has a phone number but no email address, so it must not become a
                // recipient.
                controller.Context.Insert(new OrderContact { ID_OrderContact = 1, FR_Ordre = 5301, Name = "Per Uten Epost", Telephone = "900 00 000" });
            }
            // Recording starts before the report opens so that dialogs raised by the email command
            // are captured.
            var dialogs = JobHelpers.RecordDialogs(_app);
            var report = await _app.InitializeAsync<OrderSummaryReportViewModel, OrderSummaryReportViewModel.NavigationData>(new OrderSummaryReportViewModel.NavigationData(5301));
            // The report manager is another private field of the base type, read by reflection so
            // that it can be asked for recipients.
            var manager = (IReportManager<NorbeVio.Bll.Managers.Reports.OrderSummary.OrderSummaryReportParameters>)report.GetType().BaseType.GetField("_reportManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(report);

            // Only the order's own contact, the one with an email address, is returned.
            var recipient = Assert.Single(manager.GetEmailRecipients(5301));
            Assert.Equal("kari@hansenbygg.no", recipient.EmailAddress);

            await ((CustomCommand)report.EmailCommand).ExecuteAwaitable(null);
            // No ShowErrorMessage call may be recorded while the email command runs.
            Assert.DoesNotContain(dialogs.Shown, d => d.Method == "ShowErrorMessage");
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using NorbeVio.Tests.Droid;
using UglyToad.PdfPig;
using Xunit;

namespace NorbeVio.Tests.EndToEnd
{
    /// <summary>
    /// Jobs 50 to 52 from the start command: order 5001 (two hours lines, two materials) in the order summary and the
    /// hours summary, each turned by its built-in xslt into HTML that shows the values of its XML, and Email on a report
    /// handing the PDF of that HTML to the mail request.
    /// </summary>
    public class ReportTests
    {
        private static string Reports(SyncedDevice device) =>
            Path.Combine(device.Data, "sdcard", "Android", "data", "com.norvidex.handyman", "files", "reports");

        /// <summary>Every value the report's XML carries outside its settings and labels stands in its HTML.</summary>
        private static string HtmlShowingItsXml(SyncedDevice device, string report)
        {
            var xml = XDocument.Load(Path.Combine(Reports(device), report + "_report.xml"));
            var html = WebUtility.HtmlDecode(File.ReadAllText(Path.Combine(Reports(device), report + "_report.html")));
            foreach (var value in xml.Root.Descendants().Where(e => e.Name != "Settings" && e.Name != "Labels")
                         .SelectMany(e => e.Attributes()).Select(a => a.Value.Trim()).Where(v => v != ""))
            {
                Assert.Contains(value, html);
            }
            return html;
        }

        private static string PdfText(string path)
        {
            using (var pdf = PdfDocument.Open(path))
            {
                return string.Join(" ", pdf.GetPages().Select(p => string.Join(" ", p.GetWords().Select(w => w.Text))));
            }
        }

        [Fact]
        public void OrderAndHoursSummariesShowTheOrdersLinesAndEmailHandsTheirPdfToTheMail()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5001");
                host.Type("tap ItemTappedCommand Items[0]");
                host.WaitForPage("IdOrdre = 5001");
                host.Type("tap OrderSummaryCommand");
                host.WaitForPage("ReportUrlWebViewSource");
                var html = HtmlShowingItsXml(device, "order_summary");
                foreach (var line in new[] { "Demontering", "Montering etter arbeidstid", "Sikringsskap 24 moduler", "Automatsikring C16" })
                {
                    Assert.Contains(line, html);
                }

                host.Type("tap EmailCommand");
                var mail = new Regex(@"\[Mail\] to .* attachments (\S+\.pdf)");
                for (var wait = 0; wait < 60 && !mail.IsMatch(host.Output); wait++)
                {
                    System.Threading.Thread.Sleep(500);
                }
                var pdf = mail.Match(host.Output).Groups[1].Value;
                Assert.Equal("Order_summary_5001.pdf", Path.GetFileName(pdf));
                var text = PdfText(pdf);
                Assert.Contains("Sikringsskap 24 moduler", text);
                Assert.Contains("Montering etter arbeidstid", text);

                host.Type("back");
                host.WaitForPage("IdOrdre = 5001");
                host.Type("tap MenuItemTappedCommand Items[0]");
                host.WaitForPage("HoursReportCommand");
                host.Type("tap HoursReportCommand");
                host.WaitForPage("FilterCommand");
                host.Type("tap FilterCommand");
                host.WaitForPage("SubmitCommand");
                host.Type("set SelectedPeriod Periods[0]");
                host.Type("set FromDate 2024-05-01");
                host.Type("set ToDate 2024-05-31");
                host.Type("tap SubmitCommand");
                host.WaitForPage("FilterCommand");
                html = HtmlShowingItsXml(device, "hours_summary");
                Assert.Contains("Period: 01/05/2024 - 31/05/2024", html);
                Assert.Contains("Demontering", html);
                Assert.Contains("Montering etter arbeidstid", html);
                Assert.True(host.Quit());
            }
        }
        private static string Index(string page, string largeText) =>
            Regex.Match(page, @"\[(\d+)\] MenuItemViewModel \{ LargeText = """ + largeText + "\"").Groups[1].Value;

        /// <summary>
        /// Job 19: Accept on a quote whose price (hours and material at the prices a sync brings) passes the company's
        /// limit sends it for approval: the quote report's PDF goes to the server with the quote, marked pending. Once the
        /// office accepts the amount, the customer's signature accepts the quote and the signed quote reaches the server.
        /// </summary>
        [Fact]
        public void QuoteOverThePriceLimitGoesForApprovalAndTheSignedQuoteUploads()
        {
            using (var device = new SyncedDevice())
            {
                // The company's quote settings, set on the device by the test's own call as the licence is.
                device.Sql("UPDATE Settings SET QuoteCreateAllowed = 1, QuotePriceLimit = 1000");
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5001");
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    host.Type($"tap Items[{Index(host.WaitForPage("LargeText = \"Quotes\""), "Quotes")}].ItemTappedCommand");
                    host.WaitForPage("Nytt kjøkken");
                    host.Type("tap Items[0].ContextMenuCommand");
                    host.Type($"tap MenuItemTappedCommand Items[{Index(host.WaitForPage("LargeText = \"Accept\""), "Accept")}]");
                    host.WaitForPage("The costs do not match the quote");
                    host.Type("answer Yes");
                    host.WaitForPage("Fixed price is 0");
                    host.Type("answer Yes");
                    host.WaitForPage("Cost will exceed maximum");
                    host.Type("answer OK");

                    string report = null;
                    for (var wait = 0; wait < 120 && report == null; wait++)
                    {
                        System.Threading.Thread.Sleep(500);
                        ServerQuote(device, quote => report = (int?)quote["AmountLimitExceededStatus"] == 1 ? (string)quote["QuoteReport"] : null);
                    }
                    var pdf = Path.Combine(device.Folder, "quote.pdf");
                    File.WriteAllBytes(pdf, Convert.FromBase64String(report));
                    var text = PdfText(pdf);
                    Assert.Contains("Automatsikring C16", text);
                    Assert.Contains("Montering", text);

                    // The office accepts the amount; a sync brings that to the device.
                    ServerQuote(device, quote => quote["AmountLimitExceededStatus"] = 2);
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    host.WaitForPage("LocalSyncCommand");
                    host.Type("tap LocalSyncCommand");
                    for (var wait = 0; wait < 120 && device.Scalar<int>("SELECT AmountLimitExceededStatus FROM QuoteOrder WHERE ID_QuoteOrder = 8001") != 2; wait++)
                    {
                        System.Threading.Thread.Sleep(500);
                    }
                    Assert.True(host.Quit());
                }

                // Job 18: the customer signs the accepted quote, and the signed quote goes to the server.
                device.Sql("UPDATE Settings SET QuoteCreateAllowed = 1, QuotePriceLimit = 1000, MobileQuoteCustomerSignatureRequired = 1");
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5001");
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    host.Type($"tap Items[{Index(host.WaitForPage("LargeText = \"Quotes\""), "Quotes")}].ItemTappedCommand");
                    host.WaitForPage("Nytt kjøkken");
                    host.Type("tap Items[0].ContextMenuCommand");
                    host.Type($"tap MenuItemTappedCommand Items[{Index(host.WaitForPage("LargeText = \"Accept\""), "Accept")}]");
                    host.WaitForPage("AcceptCommand");
                    host.Type("tap AcceptCommand");
                    host.WaitForPage("SignatureViewModel");
                    host.Type("sign 10,10 40,60 80,20 120,70");
                    host.Type("set EnteredCustomerName Per Olsen");
                    host.Type("tap OkCommand");
                    System.Text.Json.Nodes.JsonNode signed = null;
                    for (var wait = 0; wait < 120 && signed == null; wait++)
                    {
                        System.Threading.Thread.Sleep(500);
                        ServerQuote(device, quote => signed = (int?)quote["Status"] == 1 && (string)quote["CustomerSignature"] != null ? quote : null);
                    }
                    Assert.Equal("Per Olsen", (string)signed["CustomerSignatureName"]);
                    Assert.True(host.Quit());
                }
            }
        }

        /// <summary>Quote 8001 in the server's data file, changed by <paramref name="change"/> and written back when it changed it.</summary>
        private static void ServerQuote(SyncedDevice device, Action<System.Text.Json.Nodes.JsonNode> change)
        {
            try
            {
                var data = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(device.ServerData));
                var before = data.ToJsonString();
                change(data["companies"][0]["tables"]["QuoteOrder"].AsArray().Single(q => (int)q["ID_QuoteOrder"] == 8001));
                if (data.ToJsonString() != before)
                {
                    File.WriteAllText(device.ServerData, data.ToJsonString());
                }
            }
            catch (System.Text.Json.JsonException)
            {
                // the server is rewriting its data file
            }
        }
    }
}

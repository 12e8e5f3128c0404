/*
 * Checks the order file each supplier formatter writes from one fixed purchase order request.
 * Request builds that request. Format finds a formatter class by name in the business-logic
 * assembly, constructs it and invokes FormatOrderData through reflection. The theory asserts that
 * each output contains an expected head fragment and an expected line fragment. For XML output it
 * also parses the file, which fails on malformed XML, and reads the text back.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Services.SupplierRemote;
using NorbeVio.Bll.Services.SupplierRemote.Format;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using Xunit;

namespace NorbeVio.Tests.Bll
{
    /// <summary>
    /// The order file each supplier format writes from the order XML its formatter hands to the template (the templates
    /// embedded in NorbeVio.Bll, applied by the platform's IXsltManager).
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class SupplierFileTemplateTests : IClassFixture<AppFixture>
    {
        /// <summary>
        /// The values test escaping and number formats. The semicolon in LevMerkes appears as a
        /// comma in the semicolon-separated formats. The "+" in the second description is written
        /// "?+" in EDIFACT. Quantity 12.5 is written as 1250 in the EFONELFO text formats and as
        /// 12.5 in the XML and EDIFACT ones.
        /// </summary>
        private static PurchaseOrderRequest Request()
        {
            var request = new PurchaseOrderRequest();
            request.GrossistFtp.KundeNr = "K-55";
            request.GrossistFtp.Grossist.OrgNummer = "911222333";
            request.Instillinger.FirmaNavn = "Norbe Elektro AS";
            request.Instillinger.OrgNummer = "987654321";
            request.Order.IdOrdre = 5001;
            request.Order.UnikID = "PO-77";
            request.Order.BestiltDato = new DateTime(2024, 5, 6, 9, 30, 0);
            request.Order.LevDato = new DateTime(2024, 5, 8);
            request.Order.LevNavn = "Hansen Bygg AS";
            request.Order.LevMerkes = "Tavle 1; 2. etg";
            request.Order.Varer = new[]
            {
                new PurchaseOrderRequest.BestillingVare { LinjeNummer = 1, VareNummer = "1234567", Beskrivelse = "Sikringsskap 24 moduler", Antall = 1, Enhet = "STK" },
                new PurchaseOrderRequest.BestillingVare { LinjeNummer = 2, VareNummer = "1012010", Beskrivelse = "Kabel 3x2,5 + jord", Antall = 12.5, Enhet = "M" },
            };
            // Called only after every field above is set.
            request.PrepareStringValues();
            return request;
        }

        private static Task<string> Format(string formatter)
        {
            // The class is looked up by full name, so a misspelt formatter name yields null here
            // and the next line throws.
            var type = typeof(SupplierHandymanXmlFormater).Assembly.GetType("NorbeVio.Bll.Services.SupplierRemote.Format." + formatter);
            // Formatters without a parameterless constructor get a single false argument, and
            // Activator picks the constructor that matches it.
            var instance = Activator.CreateInstance(type, type.GetConstructor(Type.EmptyTypes) == null ? new object[] { false } : new object[0]);
            // GetMethod without binding flags finds only public methods, so FormatOrderData must
            // be public on each formatter.
            return (Task<string>)type.GetMethod("FormatOrderData").Invoke(instance, new object[] { Request() });
        }

        /// <summary>
        /// Fragments are matched, not whole files. For EFONELFO 1.1 only the head's first fields
        /// and the second line are checked.
        /// </summary>
        [Theory]
        [InlineData("SupplierEfoNelfo40Formater", "BH;EFONELFO;4.0;K-55;987654321;911222333;PO-77;20240506;20240508;Norbe Elektro AS;;;O5001;Tavle 1, 2. etg;Hansen Bygg AS;", "BL;1;;0;1234567;Sikringsskap 24 moduler;;;100;;1;STK\nBL;2;;0;1012010;Kabel 3x2,5 + jord;;;1250;;2;M\n")]
        [InlineData("SupplierEfoNelfo30Formater", "OH;EFONELFO;3.0;K-55;987654321;PO-77;20240506;O5001;20240508;Tavle 1, 2. etg;Hansen Bygg AS;", "OL;1;;1234567;Sikringsskap 24 moduler;;;100;;1;STK\nOL;2;;1012010;Kabel 3x2,5 + jord;;;1250;;2;M\n")]
        [InlineData("SupplierEfoNelfo11Formater", "OH;EFONELFO;1.1;K-55;", "OL;2;;1012010;Kabel 3x2,5 + jord;;;1250;;2;M\n")]
        [InlineData("SupplierEfoNelfo40XmlFormater", "<KjopersOrdrenummer>O5001</KjopersOrdrenummer>", "<AntallBestilt>12.5</AntallBestilt>")]
        [InlineData("SupplierVssXmlFormater", "<CustomerOrderReference>O5001</CustomerOrderReference>", "<Quantity>12.5</Quantity>")]
        [InlineData("SupplierEdifactFormater", "UNB+UNOC:3+987654321+911222333+240506:0930+PO-77'\nUNH+1+ORDERS:D:96A:UN'\nBGM+220+PO-77+9'\nDTM+137:20240506:102'\nDTM+2:20240508:102'\nRFF+CO:O5001'", "LIN+2++1012010:SA'\nIMD+F++:::Kabel 3x2,5 ?+ jord'\nQTY+21:12.5:M'\nUNS+S'\nCNT+2:2'\nUNT+17+1'\nUNZ+1+PO-77'\n")]
        public async Task EachFormatWritesTheOrderHeadAndItsLines(string formatter, string head, string lines)
        {
            var file = await Format(formatter);

            Assert.Contains(head, file);
            Assert.Contains(lines, file);
            // Only XML formats start with "<". Root.Value joins all text nodes, so the description
            // must appear with its entities decoded.
            if (file.StartsWith("<"))
            {
                Assert.Contains("Kabel 3x2,5 + jord", System.Xml.Linq.XDocument.Parse(file).Root.Value);
            }
        }
    }
}

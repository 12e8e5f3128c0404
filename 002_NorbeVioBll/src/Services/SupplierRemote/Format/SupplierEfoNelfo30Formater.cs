/*
 * Writes orders by running the handyman order XML through the efonelfo30 stylesheet, and reads
 * semicolon-separated delivery notes through the CsvFormatter base. LoadDeliveryNote requires an
 * OH header as the first line and parses it once to get the amount sign. It then turns each OL
 * line into an item and skips every other line.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core;
using NorbeVio.Core.Logging;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NorbeVio.Bll.Services.SupplierRemote.Format
{
    class SupplierEfoNelfo30Formater : CsvFormatter, ISupplierDataFormater
    {
        private const string CodeHeader = "OH";
        private const string CodeItem = "OL";
        private const int WholesalerLinePosition = 2;

        protected override int OrderNumberPosition { get { return 8; } }

        protected override int StoreNumberPosition { get { return 12; } }

        protected override int ItemNumberPosition { get { return 4; } }

        protected override int DescriptionPosition { get { return 5; } }

        protected override int SecondaryDescriptionPosition { get { return 6; } }

        protected override int MeasurementUnitPosition { get { return 10; } }

        /// <summary>
        /// Index 8 is the order number on the OH header but the amount on OL item rows, because
        /// each row type has its own layout.
        /// </summary>
        protected override int AmountPosition { get { return 8; } }

        protected override int ExtraInfoPosition { get { return 20; } }

        public async Task<string> FormatOrderData(PurchaseOrderRequest purchaseOrderRequest)
        {
            var c = new SupplierHandymanXmlFormater();
            string templateXml = await c.FormatOrderData(purchaseOrderRequest);

            return await FormatterCommon.ApplyXslt(templateXml, "file_template_efonelfo30.xslt");
        }

        public DeliveryNoteModel LoadDeliveryNote(string content)
        {
            var sr = new StringReader(content);
            DeliveryNoteModel result = new DeliveryNoteModel();

            // Empty content gives a null first line, and GetRow then yields ["", ""], so the
            // header check below throws.
            var row = GetRow(sr.ReadLine());
            if (row[1] != CodeHeader)
            {
                throw new SupplierClientException(SupplierClientException.ExceptionReason.DataError, "CSV: header row is missing.");
            }
            ParseDeliveryNoteHeaderBase(row, result, out int amountCorrection);

            while (true)
            {
                string line = sr.ReadLine();
                if (line == null)
                {
                    break;
                }

                row = GetRow(line);

                // The test runs on the raw line, so any line whose text begins with OL becomes an
                // item.
                if (line.StartsWith(CodeItem))
                {
                    DeliveryNoteItem item = new DeliveryNoteItem();
                    ParseMaterialRow(row, item, amountCorrection);
                    result.Items.Add(item);
                }
            }
            return result;
        }

        private void ParseMaterialRow(string[] row, DeliveryNoteItem item, int amountCorrection)
        {
            ParseMaterialRowBase(row, item, amountCorrection);
            // The wholesaler's line number comes from column 2 of the item row.
            item.LineNumber = row[WholesalerLinePosition];
        }
    }
}

/*
 * Reads and writes the EfoNelfo40 semicolon format. Orders come from the handyman order XML run
 * through the efonelfo40 stylesheet, and delivery notes are parsed with the CsvFormatter base. The
 * first line must be a CH or DH header, every later line starting with CL or DL becomes an item,
 * and the rest are skipped. Header parsing also stores a seller order number and replaces the
 * wholesaler reference the base set.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Logging;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NorbeVio.Bll.Services.SupplierRemote.Format
{
    public class SupplierEfoNelfo40Formater : CsvFormatter, ISupplierDataFormater
    {
        private const string CodeHeaderC = "CH";
        private const string CodeItemC = "CL";
        private const string CodeHeaderD = "DH";
        private const string CodeItemD = "DL";

        protected override int OrderNumberPosition { get { return 13; } }

        protected override int StoreNumberPosition { get { return 17; } }

        protected override int ItemNumberPosition { get { return 5; } }

        protected override int DescriptionPosition { get { return 6; } }

        protected override int SecondaryDescriptionPosition { get { return 7; } }

        protected override int MeasurementUnitPosition { get { return 11; } }

        protected override int AmountPosition { get { return 9; } }

        /// <summary>
        /// Extra info is read from column 25 of the header and decides both the K sign and the
        /// FromPDA flag.
        /// </summary>
        protected override int ExtraInfoPosition { get { return 25; } }

        public async Task<string> FormatOrderData(PurchaseOrderRequest purchaseOrderRequest)
        {
            var c = new SupplierHandymanXmlFormater();
            string templateXml = await c.FormatOrderData(purchaseOrderRequest);

            return await FormatterCommon.ApplyXslt(templateXml, "file_template_efonelfo40.xslt");
        }

        public DeliveryNoteModel LoadDeliveryNote(string content)
        {
            var sr = new StringReader(content);
            DeliveryNoteModel result = new DeliveryNoteModel();

            var row = GetRow(sr.ReadLine());
            // Empty content passes a row of ["", ""], which fails the header check in
            // ParseDeliveryNoteHeader.
            ParseDeliveryNoteHeader(row, result, out int amountCorrection);

            while (true)
            {
                string line = sr.ReadLine();
                if (line == null)
                {
                    break;
                }

                row = GetRow(line);

                if (line.StartsWith(CodeItemC) ||
                    line.StartsWith(CodeItemD))
                {
                    DeliveryNoteItem item = new DeliveryNoteItem();
                    ParseMaterialRow(row, item, amountCorrection);
                    result.Items.Add(item);
                }
            }
            return result;
        }

        private void ParseDeliveryNoteHeader(string[] row, DeliveryNoteModel model, out int amountCorrection)
        {
            if (row[1] != CodeHeaderC && row[1] != CodeHeaderD)
            {
                throw new SupplierClientException(SupplierClientException.ExceptionReason.DataError, "CSV: header row is missing.");
            }
            ParseDeliveryNoteHeaderBase(row, model, out amountCorrection);
            // Column 8 of the header is stored as the seller order number. It is then passed to
            // CoalesceEmpty together with column 3, and the result overwrites the column 7 value
            // the base already stored.
            model.SellerOrderNumber = row[SellerOrderNumberPosition];
            model.WholesalerReference = model.SellerOrderNumber.CoalesceEmpty(row[WholesalerLinePosition]);
        }

        private void ParseMaterialRow(string[] row, DeliveryNoteItem item, int amountCorrection)
        {
            ParseMaterialRowBase(row, item, amountCorrection);
            item.LineNumber = GetWholesalerLineNumber(row);
        }

        /// <summary>
        /// Column 3 is used unless it is empty or "0", in which case column 2 is used. Example:
        /// columns 2 and 3 holding "5" and "0" give "5".
        /// </summary>
        private string GetWholesalerLineNumber(string[] row)
        {
            var lineNumber = row[WholesalerLinePosition];
            if (string.IsNullOrEmpty(lineNumber) || lineNumber == "0")
            {
                return row[SecondaryLineNumberPosition];
            }
            return lineNumber;
        }

        /// <summary>
        /// Fixed indexes used on both header and item rows; column 3 is read from each.
        /// </summary>
        private const int SellerOrderNumberPosition = 8;
        private const int WholesalerLinePosition = 3;
        private const int SecondaryLineNumberPosition = 2;
    }
}

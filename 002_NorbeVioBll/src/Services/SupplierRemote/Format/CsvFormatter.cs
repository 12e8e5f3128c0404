/*
 * Base for the semicolon-separated delivery-note parsers. Each subclass gives the column index of
 * every field, and GetRow splits a line so that field n sits at index n.
 * ParseDeliveryNoteHeaderBase then fills the model, and ParseMaterialRowBase fills each item. The
 * header has to be parsed first, because the sign it returns is passed to every item row.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Core;
using NorbeVio.Core.Helpers;
using System;
using System.Collections.Generic;

namespace NorbeVio.Bll.Services.SupplierRemote.Format
{
    public abstract class CsvFormatter
    {
        protected const char OrderPostFix = 'O';
        protected const char StorePostFix = 'H';
        protected const string CodeStk = "STK";
        protected const string CodeM = "M";
        protected const string CodeL = "L";
        protected const string CodeKg = "KG";

        private const int WholesalerIdPosition = 4;
        private const int WholesalerReferencePosition = 7;

        protected abstract int AmountPosition { get; }
        protected abstract int ExtraInfoPosition { get; }
        protected abstract int MeasurementUnitPosition { get; }
        protected abstract int OrderNumberPosition { get; }
        protected abstract int StoreNumberPosition { get; }
        protected abstract int ItemNumberPosition { get; }
        protected abstract int DescriptionPosition { get; }
        protected abstract int SecondaryDescriptionPosition { get; }

        /// <summary>
        /// A failed parse leaves unitCode at 0, and any code other than 2, 3 or 4 keeps the STK
        /// default.
        /// </summary>
        protected string GetMeasurementUnit(string[] row)
        {
            string unit = CodeStk;
            int unitCode;
            int.TryParse(row[MeasurementUnitPosition], out unitCode);
            switch (unitCode)
            {
                case 2:
                    unit = CodeM;
                    break;

                case 3:
                    unit = CodeL;
                    break;

                case 4:
                    unit = CodeKg;
                    break;
            }

            return unit;
        }

        /// <summary>
        /// The field holds hundredths: "1250" gives 12.5, rounded to two decimals. A null parse
        /// result counts as 0.
        /// </summary>
        protected double GetItemAmountFromLine(string[] row)
        {
            return Math.Round(NumberHelper.GetDouble(row[AmountPosition]).GetValueOrDefault() / 100.0, 2);
        }

        /// <summary>
        /// The leading separator shifts every field up by one, so "OH;A;B" becomes ["", "OH", "A",
        /// "B"] and the record code sits at index 1.
        /// </summary>
        protected string[] GetRow(string line)
        {
            return (";" + line).Split(';');
        }

        /// <summary>
        /// amountCorrection is -1 when the extra info is K, bare or wrapped in curly quotes, and 1
        /// otherwise. TrimStart drops every leading O or H, so "OO12" gives "12". Items starts
        /// empty here, ready for the subclass to add rows.
        /// </summary>
        protected void ParseDeliveryNoteHeaderBase(string[] row, DeliveryNoteModel model, out int amountCorrection)
        {
            amountCorrection = 1;
            string extrainfo = row[ExtraInfoPosition];
            if (extrainfo == "K" || extrainfo == "\u2019K\u2019")
            {
                amountCorrection = -1;
            }
            model.FromPDA = extrainfo == "3";
            model.Date = DateTime.Now;
            model.WholesalerId = row[WholesalerIdPosition];
            model.WholesalerReference = row[WholesalerReferencePosition];
            model.OrderNumber = row[OrderNumberPosition].TrimStart(OrderPostFix);
            model.StoreNumber = row[StoreNumberPosition].TrimStart(StorePostFix);
            model.Items = new List<DeliveryNoteItem>();
        }

        /// <summary>
        /// Vat -1 and OrderUnit 1 are fixed for CSV rows. The two descriptions are joined with a
        /// space even when the second one is empty.
        /// </summary>
        protected void ParseMaterialRowBase(string[] row, DeliveryNoteItem item, int amountCorrection)
        {
            item.ItemNumber = row[ItemNumberPosition];
            item.Description = row[DescriptionPosition] + " " + row[SecondaryDescriptionPosition];
            item.Vat = -1;
            item.OrderUnit = 1;
            item.Amount = GetItemAmountFromLine(row) * amountCorrection;
            item.MeasurementUnit = GetMeasurementUnit(row);
        }
    }
}

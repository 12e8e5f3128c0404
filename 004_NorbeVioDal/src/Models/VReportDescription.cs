/*
 * One description entry of an order report, read from ReportDescriptionView.
 */
using System;
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    [TableAttribute("ReportDescriptionView")]
    public class VReportDescription
    {
        public int OrderNumber { get; set; }

        public int QuoteId { get; set; }
        public DateTime DescriptionDate { get; set; }

        /// <summary>
        /// Column maps this property to the view's Description column, so SQL written against the
        /// view must name Description, not Text.
        /// </summary>
        [Column("Description")]
        public string Text { get; set; }
        public int Internal { get; set; }
        public string Grouping1 { get; set; }
        public string Grouping2 { get; set; }
        public string Grouping3 { get; set; }
        public int InvoiceCostType { get; set; }
        public string EmployeeID { get; set; }
        public string EmployeeName { get; set; }
        public bool Changed { get; set; }
    }
}

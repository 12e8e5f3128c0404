/*
 * Contact person of an order, read from ReportOrderContactsView; every detail except the order id
 * is held as text.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    [TableAttribute("ReportOrderContactsView")]
    public class VReportOrderContact
    {
        /// <summary>
        /// The order id links the contact to its order; no key is declared.
        /// </summary>
        public int OrderContactOrderId { get; set; }

        public string OrderContactComment { get; set; }

        public string OrderContactEmail { get; set; }

        public string OrderContactMobile { get; set; }

        public string OrderContactName { get; set; }

        public string OrderContactRole { get; set; }

        public string OrderContactTelephone { get; set; }
    }
}

/*
 * Reads four boolean stock options from LagerInnstillingerView; with no primary key declared, it
 * serves only as a query result.
 */
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("LagerInnstillingerView")]
    public class StockSettings
    {
        public bool UsePackageSize { get; set; }

        public bool ReceiveOfficeOrderInOffice { get; set; }

        public bool UsePreferredWholesaler { get; set; }

        public bool UseNumericPurchaseOrderNumber { get; set; }
    }
}

/*
 * BestillingVare repository. Its two store-analysis members share a key of item number and long
 * supplier id.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IBestillingVareRepository : IBaseRepository<BestillingVare>
    {
        bool IsPartialReceiption(int purchaseOrderId);

        bool ItemExistsInPurchaseOrderFromStoreAnalysisExists(string itemNr, long fkSupplier);

        void UpdatePurchaseOrderFromStoreAnalysisExistsItemAmount(string itemNr, long fkSupplier, double amount);
    }
}

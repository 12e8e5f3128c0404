/*
 * Declares helpers for material lookup: checks on item numbers, a search across several sources by
 * article number and supplier, and quantity adjustment by purchase unit.
 */
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IMaterialHelperManager
    {
        bool IsMiscellaneousItem(string itemNumber);

        FindMaterialModel FindMaterialInMultipleSources(
            string articleNumber,
            int fkSupplier,
            bool useArticleNr2,
            bool strictSupplierId);

        double AdjustQuantityWithPurchaseUnit(double quantity, double purchaseUnit);

        /// <summary>
        /// This overload takes an article number and supplier id instead of the purchase unit
        /// itself.
        /// </summary>
        double AdjustQuantityWithPurchaseUnit(string articleNumber, int supplierId, double originalQuantity);

        bool IsMiscOrInPriceList(string itemNumber);
    }
}

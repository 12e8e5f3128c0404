/*
 * Implements the material helper interface by forwarding each call unchanged to the instance held
 * in the base class's _lazy field. Callers can therefore be given this wrapper wherever the
 * interface is expected.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;

namespace NorbeVio.Bll.Managers
{
    internal class MaterialHelperManagerWrapper : ContainerObjectWrapper<IMaterialHelperManager>, IMaterialHelperManager
    {
        public bool IsMiscellaneousItem(string itemNumber) => _lazy.Value.IsMiscellaneousItem(itemNumber);

        public FindMaterialModel FindMaterialInMultipleSources(string articleNumber, int fkSupplier, bool useArticleNr2, bool strictSupplierId) => _lazy.Value.FindMaterialInMultipleSources(articleNumber, fkSupplier, useArticleNr2, strictSupplierId);

        public double AdjustQuantityWithPurchaseUnit(double quantity, double purchaseUnit) => _lazy.Value.AdjustQuantityWithPurchaseUnit(quantity, purchaseUnit);

        public double AdjustQuantityWithPurchaseUnit(string articleNumber, int supplierId, double originalQuantity) => _lazy.Value.AdjustQuantityWithPurchaseUnit(articleNumber, supplierId, originalQuantity);

        public bool IsMiscOrInPriceList(string itemNumber) => _lazy.Value.IsMiscOrInPriceList(itemNumber);

        /// <summary>
        /// The factory that produces the real manager is passed to the base class, which supplies
        /// the _lazy field used above.
        /// </summary>
        public MaterialHelperManagerWrapper(System.Func<IMaterialHelperManager> factory) : base(factory) { }
    }
}

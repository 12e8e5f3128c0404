/*
 * Forwards each IQuoteOrderMaterialManager call unchanged to the manager read through
 * `_lazy.Value`, the same pass-through pattern used by the other ContainerObjectWrapper-based
 * wrappers. It adds no checks, caching or conversion. Null returns, change marking and the
 * create-or-update choice all stay with the inner manager.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Core.Composition;
using System;
using System.Collections.Generic;

namespace NorbeVio.Bll.Managers
{
    public class QuoteOrderMaterialManagerWrapper : ContainerObjectWrapper<IQuoteOrderMaterialManager>, IQuoteOrderMaterialManager
    {
        /// <summary>
        /// The factory goes straight to the base constructor; nothing in this class calls it.
        /// </summary>
        public QuoteOrderMaterialManagerWrapper(Func<IQuoteOrderMaterialManager> factory) : base(factory) { }

        public List<MaterialListItemModel> GetQuoteMaterialsList(int quoteId)
        {
            return _lazy.Value.GetQuoteMaterialsList(quoteId);
        }

        public MaterialListItemModel GetQuoteMaterial(int id)
        {
            return _lazy.Value.GetQuoteMaterial(id);
        }

        public void DeleteMaterial(int modelId, int quoteId)
        {
            _lazy.Value.DeleteMaterial(modelId, quoteId);
        }

        public QuoteMaterialModel GetQuoteMaterialModel(int quoteMaterialId)
        {
            return _lazy.Value.GetQuoteMaterialModel(quoteMaterialId);
        }

        public List<SupplierItemModel> GetSuppliersForPicker()
        {
            return _lazy.Value.GetSuppliersForPicker();
        }

        public void SaveQuoteMaterialModel(QuoteMaterialModel model)
        {
            _lazy.Value.SaveQuoteMaterialModel(model);
        }

        public List<QuoteMaterialModel> GetQuoteMaterialsNotAddedToOrderByQuoteId(int quoteId)
        {
            return _lazy.Value.GetQuoteMaterialsNotAddedToOrderByQuoteId(quoteId);
        }

        public void SaveQuoteMaterialModels(MaterialsCreationModel creationModel)
        {
            // The whole creation model goes to the inner manager in one call, so per-item saving
            // is decided there.
            _lazy.Value.SaveQuoteMaterialModels(creationModel);
        }
    }
}

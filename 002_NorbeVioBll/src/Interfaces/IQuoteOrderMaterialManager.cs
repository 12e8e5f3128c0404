/*
 * Declares the contract for materials on a quote. It covers list and single reads, supplier picker
 * data, saving one model or a batch from a MaterialsCreationModel, and deletion.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.MaterialSearch;

namespace NorbeVio.Bll.Interfaces
{
    public interface IQuoteOrderMaterialManager
    {
        List<MaterialListItemModel> GetQuoteMaterialsList(int quoteId);
        MaterialListItemModel GetQuoteMaterial(int id);
        /// <summary>
        /// Deletion takes the quote id as well as the material id.
        /// </summary>
        void DeleteMaterial(int modelId, int quoteId);
        QuoteMaterialModel GetQuoteMaterialModel(int quoteMaterialId);
        List<SupplierItemModel> GetSuppliersForPicker();
        void SaveQuoteMaterialModel(QuoteMaterialModel model);
        List<QuoteMaterialModel> GetQuoteMaterialsNotAddedToOrderByQuoteId(int quoteId);
        void SaveQuoteMaterialModels(MaterialsCreationModel creationModel);
    }
}

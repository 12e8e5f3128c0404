using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    /// <summary>
    /// Sums are returned as float, so large totals can lose precision.
    /// </summary>
    public interface IQuoteOrderMaterialRepository: IBaseRepository<QuoteOrderMaterial>
    {
        /// <summary>
        /// Calculates the sum of all items prices for a given quote
        /// </summary>
        /// <param name="quoteId">Id of a quote</param>
        /// <returns>Calculated sum</returns>
        float GetPriceSum(int quoteId);

        /// <summary>
        /// Calculates the sum of all items costs for a given quote
        /// </summary>
        /// <param name="quoteId">Id of a quote</param>
        /// <returns>Calculated sum</returns>
        float GetCostSum(int quoteId);

        /// <summary>
        /// Retrieves all items for a specified quote and grouping level
        /// </summary>
        /// <param name="quoteOrderId">Id of a quote</param>
        /// <param name="groupingLevel">Grouping level</param>
        /// <returns>List of grouped expenses</returns>
        List<GroupingExpenses> GetGroupingsExpences(int quoteOrderId, GroupingLevel groupingLevel);

        /// <summary>
        /// Deletes material from the given quote
        /// </summary>
        /// <param name="quoteMaterialId">Material Id</param>
        void DeleteMaterial(int quoteMaterialId);

        /// <summary>
        /// With onlyNotMoved true, only materials not yet added to the order are returned.
        /// </summary>
        List<VQuoteOrderMaterialList> GetQuoteOrderMaterials(int quoteOrderId, bool onlyNotMoved);

        /// <summary>
        /// Sets the flag that onlyNotMoved filters on, so the material is not offered again.
        /// </summary>
        void MarkQuoteOrderMaterialAsAddedToOrder(int quoteOrderMaterialId);
    }
}

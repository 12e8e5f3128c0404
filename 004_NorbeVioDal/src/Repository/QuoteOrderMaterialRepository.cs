/*
 * Sums, lists, flags and deletes QuoteOrderMaterial rows for a quote through SQL and the inherited
 * Find/Update helpers. The sum and grouping methods mirror the ones kept for hours and costs,
 * using the same TOTAL and Price × Quantity rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class QuoteOrderMaterialRepository : BaseRepositoryAsync<QuoteOrderMaterial>, IQuoteOrderMaterialRepository
    {
        /// <summary>
        /// TOTAL yields 0.0 for a quote without materials, so the float result is 0 rather than
        /// NULL. GetCostSum does the same with Cost.
        /// </summary>
        public float GetPriceSum(int quoteId)
        {
            return ExecuteScalar<float>("SELECT TOTAL(Price * Quantity) AS Price FROM QuoteOrderMaterial WHERE FR_QuoteOrder = ?", quoteId);
        }

        public float GetCostSum(int quoteId)
        {
            return ExecuteScalar<float>("SELECT TOTAL(Cost * Quantity) AS Cost FROM QuoteOrderMaterial WHERE FR_QuoteOrder = ?", quoteId);
        }

        /// <summary>
        /// Only the three fixed column names can enter the SQL text, and other enum values throw.
        /// Each group's Price is the sum of Price × Quantity, for example 4 × 3 + 2 × 1 = 14 for
        /// one group.
        /// </summary>
        public List<GroupingExpenses> GetGroupingsExpences(int quoteOrderId, GroupingLevel groupingLevel)
        {
            string groupingCol;
            switch (groupingLevel)
            {
                case GroupingLevel.Grouping1:
                    groupingCol = "Grouping1";
                    break;

                case GroupingLevel.Grouping2:
                    groupingCol = "Grouping2";
                    break;

                case GroupingLevel.Grouping3:
                    groupingCol = "Grouping3";
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(groupingLevel), groupingLevel, null);
            }

            return GetRows<GroupingExpenses>(
                $"SELECT {groupingCol} AS Grouping, SUM(Price * Quantity) AS Price FROM QuoteOrderMaterial WHERE FR_QuoteOrder = ? group by {groupingCol}", quoteOrderId).ToList();
        }

        /// <summary>
        /// Deletes a single material row by its id, bound as a parameter.
        /// </summary>
        public void DeleteMaterial(int quoteMaterialId)
        {
            Execute("DELETE FROM QuoteOrderMaterial WHERE ID_QuoteOrderMaterial = ?", quoteMaterialId);
        }

        /// <summary>
        /// The LEFT JOINs keep materials that have no wholesaler or installation, with the joined
        /// columns left null. When onlyNotMoved is true, an AddedToOrder = 0 condition is appended
        /// to the WHERE text.
        /// </summary>
        public List<VQuoteOrderMaterialList> GetQuoteOrderMaterials(int quoteOrderId, bool onlyNotMoved)
        {
            var query = "SELECT QuoteOrderMaterial.*, Grossist.IdBaksystem AS WholesalerId, Grossist.Navn AS WholesalerName, Installation.IdBaksystem AS InstallationBaksystemId, Installation.InstallationName AS InstallationName FROM QuoteOrderMaterial LEFT JOIN Grossist ON Grossist.ID_Grossist = QuoteOrderMaterial.FR_Grossist LEFT JOIN Installation ON QuoteOrderMaterial.FR_Installation = Installation.ID_Installation WHERE FR_QuoteOrder = ?";
            if (onlyNotMoved)
            {
                query += "AND AddedToOrder = 0";
            }

            return GetRows<VQuoteOrderMaterialList>(query, quoteOrderId);
        }

        /// <summary>
        /// Loads the row by id, sets both AddedToOrder and Changed to 1, and writes the whole
        /// entity back with Update.
        /// </summary>
        public void MarkQuoteOrderMaterialAsAddedToOrder(int quoteOrderMaterialId)
        {
            var quoteMaterial = FindById(quoteOrderMaterialId);
            quoteMaterial.AddedToOrder = 1;
            quoteMaterial.Changed = 1;
            Update(quoteMaterial);
        }
    }
}

/*
 * Repository contract for Kategori lookups. It offers order list filter lists with matching Has
 * checks, lists of discrepancies and reject reasons, and a count.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    public interface ICategoryRepository : IBaseRepository<Kategori>
    {
        List<Kategori> GetCategoriesForOrderListFilter();
        bool HasCategoriesForOrderListFilter();
        List<Kategori> GetCategoryDiscrepancies(int departmentId);
        List<Kategori> GetExtra1CategoriesForOrderListFilter();
        bool HasExtra1CategoriesForOrderListFilter();
        List<Kategori> GetExtra2CategoriesForOrderListFilter();
        bool HasExtra2CategoriesForOrderListFilter();
        List<Kategori> GetPriorityCategoriesForOrderListFilter();
        int GetNumberOfCategories();
        List<Kategori> GetRejectReasonCategoriesForOrder();
        List<Kategori> GetRejectReasonCategoriesForQuote();
        /// <summary>
        /// Overloads the departmentId version. This one takes no argument and returns VBaseCategory
        /// rows instead of Kategori.
        /// </summary>
        List<VBaseCategory> GetCategoryDiscrepancies();
        List<Kategori> GetEventDismissalCategories();
        List<VCategoryReplacementCause> GetCategoryReplacementCauses();
    }
}

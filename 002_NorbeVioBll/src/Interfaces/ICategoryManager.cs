/*
 * Read-only category lookups grouped by use: order categories and their two extra sets, priority,
 * reject reasons, event dismissal, replacement causes and equipment. CategoriesAreAvailable and
 * the three ViewIsNotEmpty methods return bools that callers can test before listing.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface ICategoryManager
    {
        bool CategoriesAreAvailable();

        CategoryModel GetCategory(int categoryId);

        int GetDefaultPriorityCategoryId();

        int GetDefaultOrFirstOrderCategoryId();

        List<CategoryModel> GetCategoriesForRejectOrderReason();

        List<CategoryModel> GetCategoriesForRejectQuoteReason();

        List<CategoryModel> GetEventDismissalCategoryModels();

        List<CategoryModel> GetEquipmentCategories(int departmentId, int categoryAlwaysDisplayed);

        List<CategoryModel> GetCategoriesForReplacementCauses();

        /// <summary>
        /// Takes a HashSet, so each id is asked for once, and returns a dictionary keyed by id.
        /// </summary>
        Dictionary<int, CategoryModel> PreloadCategories(HashSet<int> ids);

        /// <summary>
        /// Unlike the other lists, this one returns PickerItemModel entries rather than
        /// CategoryModel.
        /// </summary>
        List<PickerItemModel> GetCategoriesForOrderListFilter();

        List<CategoryModel> GetCategoriesForNewOrder();

        List<CategoryModel> GetExtra1CategoriesForNewOrder();

        List<CategoryModel> GetExtra2CategoriesForNewOrder();

        List<CategoryModel> GetPriorityCategories();

        bool CategoryOrderViewIsNotEmpty();

        bool CategoryOrderExtra1ViewIsNotEmpty();

        bool CategoryOrderExtra2ViewIsNotEmpty();
    }
}

/*
 * Exposes ICategoryManager by forwarding every member to the manager reached through
 * `_lazy.Value`, which the ContainerObjectWrapper base class holds and builds from the factory
 * passed to the constructor. No method adds logic of its own. Arguments and return values pass
 * through unchanged, so behaviour on empty lists, unknown ids or failures is whatever the wrapped
 * manager does.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;

namespace NorbeVio.Bll.Managers
{
    public class CategoryManagerWrapper : ContainerObjectWrapper<ICategoryManager>, ICategoryManager
    {
        /// <summary>
        /// The factory goes straight to the base class. This class keeps no state of its own and
        /// reaches the manager only through `_lazy.Value`.
        /// </summary>
        public CategoryManagerWrapper(Func<ICategoryManager> factory) : base(factory)
        {

        }
        public bool CategoriesAreAvailable()
        {
            return _lazy.Value.CategoriesAreAvailable();
        }

        public CategoryModel GetCategory(int categoryId)
        {
            return _lazy.Value.GetCategory(categoryId);
        }

        public int GetDefaultPriorityCategoryId()
        {
            return _lazy.Value.GetDefaultPriorityCategoryId();
        }

        public int GetDefaultOrFirstOrderCategoryId()
        {
            return _lazy.Value.GetDefaultOrFirstOrderCategoryId();
        }

        public List<CategoryModel> GetCategoriesForRejectOrderReason()
        {
            return _lazy.Value.GetCategoriesForRejectOrderReason();
        }

        public List<CategoryModel> GetCategoriesForRejectQuoteReason()
        {
            return _lazy.Value.GetCategoriesForRejectQuoteReason();
        }

        public List<CategoryModel> GetEventDismissalCategoryModels()
        {
            return _lazy.Value.GetEventDismissalCategoryModels();
        }

        /// <summary>
        /// Both ints are handed over untouched, so how departmentId and categoryAlwaysDisplayed
        /// shape the list is decided entirely by the wrapped manager.
        /// </summary>
        public List<CategoryModel> GetEquipmentCategories(int departmentId, int categoryAlwaysDisplayed)
        {
            return _lazy.Value.GetEquipmentCategories(departmentId, categoryAlwaysDisplayed);
        }

        public List<CategoryModel> GetCategoriesForReplacementCauses()
        {
            return _lazy.Value.GetCategoriesForReplacementCauses();
        }

        /// <summary>
        /// The ids arrive as a HashSet, so no id can be passed twice. The returned int-keyed
        /// dictionary is exactly what the wrapped manager builds, with nothing added or filtered
        /// here.
        /// </summary>
        public Dictionary<int, CategoryModel> PreloadCategories(HashSet<int> ids)
        {
            return _lazy.Value.PreloadCategories(ids);
        }

        public List<PickerItemModel> GetCategoriesForOrderListFilter()
        {
            return _lazy.Value.GetCategoriesForOrderListFilter();
        }

        public List<CategoryModel> GetCategoriesForNewOrder()
        {
            return _lazy.Value.GetCategoriesForNewOrder();
        }

        public List<CategoryModel> GetExtra1CategoriesForNewOrder()
        {
            return _lazy.Value.GetExtra1CategoriesForNewOrder();
        }

        public List<CategoryModel> GetExtra2CategoriesForNewOrder()
        {
            return _lazy.Value.GetExtra2CategoriesForNewOrder();
        }

        public List<CategoryModel> GetPriorityCategories()
        {
            return _lazy.Value.GetPriorityCategories();
        }

        /// <summary>
        /// Like the other members, this view check returns the wrapped manager's answer as is. The
        /// wrapper caches nothing, so every call goes to the wrapped manager again.
        /// </summary>
        public bool CategoryOrderViewIsNotEmpty()
        {
            return _lazy.Value.CategoryOrderViewIsNotEmpty();
        }

        public bool CategoryOrderExtra1ViewIsNotEmpty()
        {
            return _lazy.Value.CategoryOrderExtra1ViewIsNotEmpty();
        }

        public bool CategoryOrderExtra2ViewIsNotEmpty()
        {
            return _lazy.Value.CategoryOrderExtra2ViewIsNotEmpty();
        }
    }
}

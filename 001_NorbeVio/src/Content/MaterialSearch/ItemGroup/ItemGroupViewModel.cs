/*
 * Shows a supplier catalogue list that can be narrowed by a hierarchy of item groups, with a
 * picker for choosing the group type. The constructor turns on the picker and group navigation.
 * InitializeSearchBarVM fills the picker from the material manager and restores the last-used type
 * from shared preferences. On each refresh, UpdateItemsImplAsync first calls LoadItemGroups. That
 * method requeries groups only when the type, the parent group or the search text differs from the
 * values cached in the three fields below. Outside tree navigation, the item list is then rebuilt
 * from the catalogue, scoped to the current parent group's name.
 */
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.MaterialSearch.Base;
using NorbeVio.Content.MaterialSearch.SuppliersCatalogue;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.MaterialSearch.ItemGroup
{
    internal class ItemGroupViewModel :
        MaterialSearchContentViewModelBase<SuppliersCatalogueItemViewModel, NullContext>
    {
        private readonly IMaterialManager _materialManager;

        /// <summary>
        /// Starts at -1 so the first LoadItemGroups call sees the selected type as changed, unless
        /// a picker item really has id -1.
        /// </summary>
        private int _currentGroupTypeId = -1;
        private string _currentGroupSearchString = string.Empty;
        /// <summary>
        /// Despite its name, this caches the parent group's Name, with empty meaning no parent
        /// group.
        /// </summary>
        private string _currentGroupId = string.Empty;

        public ItemGroupViewModel(ISharedPreferences sharedPreferences,
                                  MenuController menuController,
                                  ISettingsManager settingsManager,
                                  IMaterialManager materialManager,
                                  IFavoriteManager favoriteManager,
                                  IMaterialHelperManager materialHelperManager)
            : base(sharedPreferences, menuController, settingsManager, materialManager, favoriteManager, materialHelperManager)
        {
            _materialManager = materialManager;

            SearchPanelVM.IsSearchPickerVisible = true;
            SearchPanelVM.PickerTitle = SharedStrings.MaterialSearch_ItemPickerTitle_Group_types;

            GroupsNavigationEnabled = true;
        }

        public override void InitializeSearchBarVM()
        {
            base.InitializeSearchBarVM();

            SearchPanelVM.PickerItems = _materialManager.GetMaterialCategoryTypes()
                                                        .Select(t => new PickerItemModel(t.Id, t.Name))
                                                        .ToList();

            PickerItemModel lastUsedPickerItem = SearchPanelVM.PickerItems.FirstOrDefault(i => i.Id == SharedPreferences.LastUsedMaterialItemGroupTypeId);
            // Falls back to the first type when the saved id is not found. First throws if the
            // manager returned no types.
            SearchPanelVM.SelectedItem = lastUsedPickerItem ?? SearchPanelVM.PickerItems.First();
        }

        protected override Task UpdateItemsImplAsync()
        {
            LoadItemGroups();

            // In tree navigation only the groups are loaded, and the existing Items collection is
            // left as it was.
            if (TreeNavigationMode == false)
            {
                var parameters = new MaterialSearchParameters() { SearchText = SearchPanelVM.SearchText };
                var models = _materialManager.GetSuppliersCatalogue(parameters, GetSortingInfo(), ParentItemGroup?.Name, false);

                MaterialSearchListOption listOption = SharedPreferences.GetMaterialSearchListOption();

                Items = new System.Collections.ObjectModel.ObservableCollection<SuppliersCatalogueItemViewModel>(
                    models.Select(m => new SuppliersCatalogueItemViewModel(m, this) { OptionalContent = GetMaterialSearchOptionalContent(m.Entity, listOption) }));
            }
            else
            {
                // Do not try to open item details on first run attempt.
                SearchResultedSingleItemDisableFirstRun = true;
            }

            // All work above runs synchronously, so an already completed task is returned.
            return Task.FromResult(false);
        }

        #region Helpers

        protected override string ListItemNamePlural => SharedStrings.Common_Header_Article_Pl;

        protected override string ListItemNameSingular => SharedStrings.Common_Header_Article_Si;

        private void LoadItemGroups()
        {
            bool forceRefresh = false;

            // Force to not add child to parent
            ParentItemGroupHasNoChildren = false;

            // A new group type makes the old parent path meaningless, so ParentGroups is cleared
            // and the choice is persisted for the next InitializeSearchBarVM.
            if (_currentGroupTypeId != SearchPanelVM.SelectedItem.Id)
            {
                _currentGroupTypeId = (int)SearchPanelVM.SelectedItem.Id;
                SharedPreferences.LastUsedMaterialItemGroupTypeId = _currentGroupTypeId;
                ParentGroups.Clear();
                forceRefresh = true;
            }

            // For example, typing "pipe" under the same parent still differs from the cached
            // search string, so groups are requeried.
            if (_currentGroupId != (ParentItemGroup?.Name ?? string.Empty) ||
                _currentGroupSearchString != SearchPanelVM.SearchText)
            {
                _currentGroupId = ParentItemGroup?.Name ?? string.Empty;
                _currentGroupSearchString = SearchPanelVM.SearchText;
                forceRefresh = true;
            }

            if (forceRefresh)
            {
                if (TreeNavigationMode)
                {
                    ItemGroups = _materialManager.GetMaterialGroups(_currentGroupId, _currentGroupTypeId, _currentGroupSearchString);
                    // An empty result marks the current parent as a leaf. The flag is reset to
                    // false at the start of every call.
                    if (ItemGroups.Count == 0)
                    {
                        ParentItemGroupHasNoChildren = true;
                    }
                }

                // Runs after any detected change, in tree navigation or not.
                UpdateOpenedGroups();
            }
        }
        #endregion
    }
}

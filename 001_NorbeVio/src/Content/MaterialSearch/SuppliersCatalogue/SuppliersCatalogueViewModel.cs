/*
 * Searches supplier catalogue articles by free text, within a supplier picked from a list whose
 * first entry is a wholesalers option with Id -1. InitializeSearchBarVM shows both the picker and
 * the text entry, and builds the supplier list for the current view mode. UpdateItemsImplAsync
 * then queries the material manager with the text, the selected supplier, the sorting and the
 * purchase-order flag, and replaces Items. The package-content list menu passes the item to a
 * callback that switches to packages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.MaterialSearch.Base;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;

namespace NorbeVio.Content.MaterialSearch.SuppliersCatalogue
{
    public class SuppliersCatalogueViewModel : MaterialSearchContentViewModelBase<SuppliersCatalogueItemViewModel, NullContext>
    {
        private readonly IMaterialManager _materialManager;
        private readonly IPricelistManager _pricelistManager;
        /// <summary>
        /// Called with the item whose package-content menu was chosen; it is invoked without a null
        /// check.
        /// </summary>
        private readonly Action<BaseMaterialSearchItemViewModel> _switchToPackagesAndSelectPackage;

        public SuppliersCatalogueViewModel(
            ISharedPreferences sharedPreferences, 
            MenuController menuController, 
            ISettingsManager settingsManager, 
            IMaterialManager materialManager, 
            IFavoriteManager favoriteManager,
            IMaterialHelperManager materialHelperManager, 
            IPricelistManager pricelistManager,
            Action<BaseMaterialSearchItemViewModel> switchToPackagesAndSelectPackage) 
            : base(sharedPreferences, menuController, settingsManager, materialManager, favoriteManager, materialHelperManager)
        {
            _materialManager = materialManager;
            _pricelistManager = pricelistManager;
            _switchToPackagesAndSelectPackage = switchToPackagesAndSelectPackage;
        }

        protected override string ListItemNamePlural => SharedStrings.Common_Header_Article_Pl;

        protected override string ListItemNameSingular => SharedStrings.Common_Header_Article_Si;

        public override void InitializeSearchBarVM()
        {
            base.InitializeSearchBarVM();

            // Set here, before the picker and entry are configured, each time the search bar is
            // initialized.
            IsPartialResult = true;

            SearchPanelVM.IsSearchPickerVisible = true;
            SearchPanelVM.IsSearchEntryVisible = true;
            SearchPanelVM.PickerTitle = SharedStrings.MaterialSearch_ItemPickerTitle_Suppliers;
            // Only quote mode passes true to GetSuppliers; every other mode passes false.
            SearchPanelVM.PickerItems = GetPickerItems(ContextData.Mode == MaterialSearchViewModel.ViewMode.AddToQuote);
        }

        protected override int GetTotalItemsCount()
        {
            // The total is the price list count from the price list manager, not the length of
            // Items.
            return _pricelistManager.GetPricelistCount();
        }

        protected override Task UpdateItemsImplAsync()
        {
            // Null when nothing is selected. Choosing the wholesalers entry passes -1.
            var supplierId = SearchPanelVM.SelectedItem?.Id;
            // ExactItemNrMatch follows the inherited _handlingScanResult flag. The last argument
            // is true only in purchase-order mode.
            var items = _materialManager.GetSuppliersCatalogue(
                new MaterialSearchParameters
                {
                    SearchText = SearchPanelVM.SearchText,
                    SupplierId = supplierId,
                    ExactItemNrMatch = _handlingScanResult,
                }, 
                GetSortingInfo(),
                null,
                ContextData.Mode == MaterialSearchViewModel.ViewMode.AddToPurchaseOrder);

            var listOption = SharedPreferences.GetMaterialSearchListOption();

            // Rebuilt on each search, with optional content for the saved list option.
            Items = new ObservableCollection<SuppliersCatalogueItemViewModel>(
                items.Select(
                    m => new SuppliersCatalogueItemViewModel(m, this)
                    {
                        OptionalContent = GetMaterialSearchOptionalContent(m.Entity, listOption)
                    }));

            // The query runs synchronously, so an already completed task is returned.
            return Task.FromResult(false);
        }

        private IEnumerable<PickerItemModel> GetPickerItems(bool isUsedForQuotes)
        {
            // The -1 wholesalers entry always comes first, followed by the suppliers in the order
            // the manager returns them.
            var result = new List<PickerItemModel>
            {
                new PickerItemModel(-1, SharedStrings.MaterialSearch_Search_Wholesalers),
            };

            // The label joins the back-office id, name and article count. For example,
            // BackOfficeId 12, Name Nord and NumberOfArticles 340 give "12 - Nord (340)". The
            // supplier model itself is passed as the third argument.
            var typeItems = _materialManager.GetSuppliers(isUsedForQuotes).Select(
                (model) => new PickerItemModel(
                    model.Id,
                    $"{model.BackOfficeId} - {model.Name} ({model.NumberOfArticles})",
                    model));
            result.AddRange(typeItems);

            return result;
        }

        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, SuppliersCatalogueItemViewModel model)
        {
            // Base handling runs first for every menu id; only the package-content id then also
            // calls the switch callback.
            await base.ProcessListItemMenuAsync(menuItem, model);

            switch (menuItem.MenuId)
            {
                case MenuItemModelId.MaterialSearchListShowPackageContent:
                    _switchToPackagesAndSelectPackage.Invoke(model);
                    break;
            }
        }
    }
}

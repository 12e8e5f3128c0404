/*
 * Material search page for department store articles. InitializeSearchBarVM configures the search
 * panel: a supplier picker, shown unless the main store ignores suppliers, and a text entry.
 * UpdateItemsImplAsync reads the search text and selected supplier from that panel. It then
 * queries the material manager with the saved list option and the current sort field and order,
 * and replaces Items with new item view models. The total count comes from the department store
 * manager.
 */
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

namespace NorbeVio.Content.MaterialSearch.DepartmentStore
{
    public class DepartmentStoreViewModel : MaterialSearchContentViewModelBase<DepartmentStoreItemViewModel, NullContext>
    {
        private readonly IMaterialManager _materialManager;
        private readonly IDepartmentStoreManager _departmentStoreManager;

        public DepartmentStoreViewModel(
            ISharedPreferences sharedPreferences,
            MenuController menuController,
            ISettingsManager settingsManager,
            IMaterialManager materialManager,
            IFavoriteManager favoriteManager,
            IMaterialHelperManager materialHelperManager,
            IDepartmentStoreManager departmentStoreManager)
            : base(sharedPreferences, menuController, settingsManager, materialManager, favoriteManager, materialHelperManager)
        {
            _materialManager = materialManager;
            _departmentStoreManager = departmentStoreManager;
            IsPartialResult = true;
        }

        protected override string ListItemNamePlural => SharedStrings.Common_Header_Article_Pl;

        protected override string ListItemNameSingular => SharedStrings.Common_Header_Article_Si;

        public override void InitializeSearchBarVM()
        {
            base.InitializeSearchBarVM();
            // The main store id comes from settings, and that store's IgnoreSupplier flag decides
            // whether the supplier picker is shown.
            int mainStoreId = Settings.Hovedlager;
            bool ignoreSupplier = _materialManager.GetStoreById(mainStoreId).IgnoreSupplier;
            SearchPanelVM.IsSearchPickerVisible = !ignoreSupplier;
            SearchPanelVM.IsSearchEntryVisible = true;
            SearchPanelVM.PickerTitle = SharedStrings.MaterialSearch_ItemPickerTitle_Suppliers;
            // Supplier choices are fetched for quote use when the page is opened in AddToQuote
            // mode.
            SearchPanelVM.PickerItems = GetPickerItems(ContextData.Mode == MaterialSearchViewModel.ViewMode.AddToQuote);
        }

        protected override int GetTotalItemsCount()
        {
            return _departmentStoreManager.GetDepartmentStoreCount();
        }

        protected override Task UpdateItemsImplAsync()
        {
            // Null when nothing is selected; choosing the leading wholesalers entry passes -1
            // rather than null.
            long? supplierId = SearchPanelVM.SelectedItem?.Id;
            List<DepartmentStoreItemModel> materials = _materialManager.GetDeparmentStoreMaterials(
                SharedPreferences.GetMaterialSearchListOption(),
                new MaterialSearchParameters
                {
                    SearchText = SearchPanelVM.SearchText,
                    SupplierId = supplierId
                },
                GetSortingFieldId(),
                GetSortingOrder());
            // The list option is read again here to build each item's optional content text.
            MaterialSearchListOption listOption = SharedPreferences.GetMaterialSearchListOption();
            // Items is replaced by a new collection rather than updated in place, and each item's
            // optional content is derived from its model's Entity.
            Items = new ObservableCollection<DepartmentStoreItemViewModel>(materials.Select(m =>
                new DepartmentStoreItemViewModel(m, this)
                {
                    OptionalContent = GetMaterialSearchOptionalContent(((BaseMaterialSearchItemModel)m).Entity, listOption)
                }));
            // All work above is synchronous, so an already completed task is returned.
            return Task.FromResult(false);
        }

        private IEnumerable<PickerItemModel> GetPickerItems(bool isUsedForQuotes)
        {
            // The wholesalers entry with id -1 always comes first, ahead of any suppliers.
            var pickerItems = new List<PickerItemModel>
            {
                new PickerItemModel(-1L, SharedStrings.MaterialSearch_Search_Wholesalers)
            };
            // Each supplier is labelled with its back-office id, name and article count; for
            // example 12, Pipes and 340 give "12 - Pipes (340)".
            IEnumerable<PickerItemModel> supplierItems = _materialManager.GetDepartmentStoreSuppliers(isUsedForQuotes)
                .Select(model => new PickerItemModel(
                    (long)model.Id,
                    string.Format("{0} - {1} ({2})", model.BackOfficeId, model.Name, model.NumberOfArticles)));
            pickerItems.AddRange(supplierItems);
            return pickerItems;
        }
    }
}

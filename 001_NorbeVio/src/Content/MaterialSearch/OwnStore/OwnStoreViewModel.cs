/*
 * Searches the materials held in the user's own store. InitializeSearchBarVM looks up the store
 * from the LagerNr setting and sets up a text entry plus a supplier picker. That picker starts
 * with a wholesaler entry followed by the store's suppliers. UpdateItemsImplAsync reads the search
 * text, the selected picker id, the list option and the sorting, asks the material manager for
 * matching materials and wraps each one in a row view model. The total shown by the base class
 * comes from a separate own-store count, not from the filtered rows.
 */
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
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace NorbeVio.Content.MaterialSearch.OwnStore
{
    public class OwnStoreViewModel : MaterialSearchContentViewModelBase<OwnStoreItemViewModel, NullContext>
    {
        private readonly IMaterialManager _materialManager;
        private readonly IOwnStoreManager _ownStoreManager;

        public OwnStoreViewModel(
            ISharedPreferences sharedPreferences,
            MenuController menuController,
            ISettingsManager settingsManager,
            IMaterialManager materialManager,
            IFavoriteManager favoriteManager,
            IMaterialHelperManager materialHelperManager,
            IOwnStoreManager ownStoreManager) 
        : base(sharedPreferences, menuController, settingsManager, materialManager, favoriteManager, materialHelperManager)
        {
            _materialManager = materialManager;
            _ownStoreManager = ownStoreManager;
            // The result is flagged as partial for the base class.
            IsPartialResult = true;
        }

        public override void InitializeSearchBarVM()
        {
            base.InitializeSearchBarVM();

            var ownStoreId = Settings.LagerNr;
            var ownStore = _materialManager.GetStoreById(ownStoreId);

            // The supplier picker is hidden when the store ignores suppliers, but the text search
            // stays visible.
            SearchPanelVM.IsSearchPickerVisible = !ownStore.IgnoreSupplier;
            SearchPanelVM.IsSearchEntryVisible = true;
            SearchPanelVM.PickerTitle = SharedStrings.MaterialSearch_ItemPickerTitle_Suppliers;
			// In AddToQuote mode the supplier list is requested with isUsedForQuotes set to true.
			SearchPanelVM.PickerItems = GetPickerItems(ContextData.Mode == MaterialSearchViewModel.ViewMode.AddToQuote);
        }

        protected override string ListItemNamePlural { get { return SharedStrings.Common_Header_Article_Pl; } }

        protected override string ListItemNameSingular { get { return SharedStrings.Common_Header_Article_Si; } }

        protected override Task UpdateItemsImplAsync()
        {
            // With nothing selected the supplier filter is null. With the first picker entry
            // selected it is -1.
            var selectedSupplierId = SearchPanelVM.SelectedItem?.Id;
            var items = _materialManager.GetOwnStoreMaterials(SharedPreferences.GetMaterialSearchListOption(),
                new MaterialSearchParameters
                {
                    SearchText = SearchPanelVM.SearchText, 
                    SupplierId = selectedSupplierId,
                },
                GetSortingFieldId(), GetSortingOrder());

            // The same list option also decides the optional content built for each row.
            var listOption = SharedPreferences.GetMaterialSearchListOption();

            Items = new ObservableCollection<OwnStoreItemViewModel>(items.Select(m => new OwnStoreItemViewModel(m, this)
            {
                OptionalContent = GetMaterialSearchOptionalContent(m.Entity, listOption)
            }));

            // Loading is synchronous, so an already completed task is returned.
            return Task.FromResult(false);
        }

        protected override int GetTotalItemsCount()
        {
            // This counts the whole store, so it can exceed the number of rows a search returns.
            return _ownStoreManager.GetOwnStoreCount();
        }

        private IEnumerable<PickerItemModel> GetPickerItems(bool isUsedForQuotes)
        {
            // The wholesaler entry always comes first, with id -1, ahead of the real suppliers.
            var result = new List<PickerItemModel>
            {
                new PickerItemModel(
                    id: -1,
                    text: SharedStrings.MaterialSearch_Search_Wholesalers)
            };

			var suppliers = _materialManager.GetOwnStoreSuppliers(isUsedForQuotes)
			                                .Select(model =>
			                                {
				                                // BackOfficeId 12, Name Pipes and 40 articles give
				                                // "12 - Pipes (40)", and the picker id is the
				                                // supplier's Id rather than its BackOfficeId.
				                                var formatted = $"{model.BackOfficeId} - {model.Name} ({model.NumberOfArticles})";
				                                return new PickerItemModel(model.Id, formatted);
			                                });
			result.AddRange(suppliers);

            return result;
        }
    }
}

/*
 * Abstract base for list view models over the items of the user's own store. Initialization loads
 * the store from the injected manager, sets up the search bar, and then fills the list. A scanned
 * barcode sets the BarcodeScanned flag. The sort fields offered depend on whether the store
 * ignores the supplier, and each chosen field maps to one descriptor on a StoreItemViewModel
 * property.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NorbeVio.Content.StockTaking.Base
{
    public abstract class OwnStoreListBase<TItemViewModel> : ListViewModel<TItemViewModel, NullContext>
        where TItemViewModel : BaseListItemViewModel
    {
        /// <summary>
        /// The attribute makes Newtonsoft.Json skip the manager when the view model is serialized.
        /// </summary>
        [JsonIgnore]
        protected readonly IOwnStoreManager OwnStoreManager;

        public StoreModel OwnStore { get; set; }

        public bool BarcodeScanned { get; set; }

        protected OwnStoreListBase(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager, IOwnStoreManager ownStoreManager)
            : base(sharedPreferences, menuController, settingsManager)
        {
            OwnStoreManager = ownStoreManager;
            // Every derived list hides the search button and shows the page menu button in its
            // navigation bar.
            NavigationBarVM.ShowSearchButton = false;
            NavigationBarVM.ShowPageMenuButton = true;
        }

        protected override async Task OnInitializeAsync()
        {
            // The base initialization runs first, then OwnStore is fetched, then the search bar is
            // set up, and last the items are updated.
            await base.OnInitializeAsync();

            OwnStore = OwnStoreManager.GetUserStore();

            InitializeSearchBarVM();

            await UpdateItemsAsync(false);
        }

        protected override void OnBarcodeScanned(ScanResult result)
        {
            base.OnBarcodeScanned(result);
            // The flag is set after the base handler has run, and nothing in this class clears it.
            BarcodeScanned = true;
        }

        protected override string ListItemNamePlural
        {
            get { return SharedStrings.StoreItemList_ListItemName_Si; }
        }

        protected override string ListItemNameSingular
        {
            get { return SharedStrings.StoreItemList_ListItemName_Pl; }
        }

        #region Sorting

        protected override List<SortingField> GetSortingFields()
        {
            // A null store makes the comparison true, so the full list with wholesaler name is
            // offered. The first call stores its list in SortingFieldList, and later calls return
            // that stored list whatever the store's setting is then.
            return OwnStoreManager.GetUserStore()?.IsSupplierIgnored != true ?
                //all possible sorting fields, if wholesaler is not ignored
                SortingFieldList ?? (SortingFieldList = new List<SortingField>()
                {
                    new SortingField(SortingFieldId.ArticleNumber, SharedStrings.StoreItemList_Sorting_ArticleNumber),
                    new SortingField(SortingFieldId.Description, SharedStrings.StoreItemList_Sorting_Description),
                    new SortingField(SortingFieldId.Amount, SharedStrings.StoreItemList_Sorting_Amount),
                    new SortingField(SortingFieldId.WholesalerName, SharedStrings.StoreItemList_Sorting_WholesalerName),
                }) :
                //available sorting fields, if wholesaler is ignored
                SortingFieldList ?? (SortingFieldList = new List<SortingField>()
                {
                    new SortingField(SortingFieldId.ArticleNumber, SharedStrings.StoreItemList_Sorting_ArticleNumber),
                    new SortingField(SortingFieldId.Description, SharedStrings.StoreItemList_Sorting_Description),
                    new SortingField(SortingFieldId.Amount, SharedStrings.StoreItemList_Sorting_Amount),
                });
        }

        protected override List<FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId, SortingOrder direction)
        {
            // For example, Amount with a given direction yields one descriptor on the Amount
            // property with that direction. An id not handled below falls to default, and an empty
            // list is returned.
            var descriptors = new List<FieldDescriptor>();

            switch (sortingId)
            {
                case SortingFieldId.ArticleNumber:
                    descriptors.Add(new FieldDescriptor(
                        nameof(StoreItemList.StoreItemViewModel.AricleNumber),
                        direction));
                    break;
                case SortingFieldId.Description:
                    descriptors.Add(new FieldDescriptor(
                        nameof(StoreItemList.StoreItemViewModel.Description),
                        direction));
                    break;
                case SortingFieldId.Amount:
                    descriptors.Add(new FieldDescriptor(
                        nameof(StoreItemList.StoreItemViewModel.Amount),
                        direction));
                    break;
                case SortingFieldId.WholesalerName:
                    descriptors.Add(new FieldDescriptor(
                        nameof(StoreItemList.StoreItemViewModel.WholesalerName),
                        direction));
                    break;
                default:
                    break;
            }

            return descriptors;
        }
        #endregion
    }
}

/*
 * Lists the suppliers available for delivery-note communication, lets the user search them and
 * preselects the supplier chosen last time. The supplier list is fetched once from the grossist
 * FTP manager and cached. Each refresh copies that cache, applies a case-insensitive name filter,
 * wraps every entry in an item view model and restores the selection from the connection id stored
 * in local settings. Tapping a supplier stores its connection id and opens the delivery note list
 * for that supplier. Sorting is offered only by formatted supplier name, ignoring case.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Shared.SearchBar;
using NorbeVio.Controls.Form.ItemPicker.Comparers;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.DeliveryNote
{
    [MasterViewModel]
    public class DeliveryNoteSuppliersListViewModel : ListViewModel<DeliveryNoteSuppliersListItemViewModel, NullContext>
    {
        private readonly IGrossistFtpManager _grossistFtpManager;

        /// <summary>
        /// Null until the first refresh fills it. Later refreshes and searches reuse it and don't
        /// call the manager again.
        /// </summary>
        private List<SupplierItemModel> _suppliers;

        public DeliveryNoteSuppliersListViewModel(
            ISharedPreferences sharedPreferences,
            MenuController menuController,
            ISettingsManager settingsManager,
            IGrossistFtpManager grossistFtpManager
        ) : base(sharedPreferences, menuController, settingsManager)
        {
            _grossistFtpManager = grossistFtpManager;

            NavigationBarVM.Title = SharedStrings.DeliveryNoteWizardSelectSupplier_Title;
            NavigationBarVM.CanGoBack = false;
            NavigationBarVM.ShowSearchButton = true;

            // UpdateItemsImplAsync casts SearchBarVM to this concrete type to read SearchText.
            SearchBarVM = new SimpleTextSearchBarViewModel
                          {
                              SearchTextType = SearchBarViewModelBase.SearchTypeEnum.ExecuteSearch
                          };
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            await UpdateItemsAsync(false);
            InvalidatePageMenu();
        }

        protected override void InvalidatePageMenu() { NavigationBarVM.ShowPageMenuButton = true; }

        public override SearchBarViewModelBase SearchBarVM { get; }

        protected override Task UpdateItemsImplAsync()
        {
            // Holds the connection info id saved when a supplier was tapped. Zero means no
            // supplier is remembered.
            int previouslySelectedSupplierId = SettingsLocal.SistGrossistmottak;

            if (_suppliers == null)
                _suppliers = _grossistFtpManager.GetSuppliersForCommunication();

            // Works on a copy, so filtering never shrinks the cached _suppliers.
            List<SupplierItemModel> modelList = _suppliers.ToList();

            var searchText = ((SimpleTextSearchBarViewModel)SearchBarVM).SearchText;

            // The filter applies only while search is active and the text is not empty. For
            // example, "ab" matches "Abc Supply" because both sides are lower-cased.
            if (NavigationBarVM.SearchActivated && !string.IsNullOrEmpty(searchText))
            {
                searchText = searchText.ToLowerInvariant();

                modelList = modelList.Where(x => x.FormattedSupplierName.ToLowerInvariant().Contains(searchText)).ToList();
            }

            SupplierItemModel previouslySelectedSupplier = null;
            // Stays null when nothing is stored or when the remembered supplier was filtered out
            // by the current search.
            if (previouslySelectedSupplierId != 0)
                previouslySelectedSupplier = modelList.FirstOrDefault(model => model.ConnectionInfoId == previouslySelectedSupplierId);

            Items = new ObservableCollection<DeliveryNoteSuppliersListItemViewModel>(modelList.Select(x => new DeliveryNoteSuppliersListItemViewModel(this, x)));

            // Selects the item built from the supplier found above. If none was found, the
            // comparison is against null.
            this.SelectedItem = Items.FirstOrDefault(x => x.Item == previouslySelectedSupplier);

            return Task.FromResult(false);
        }

        protected override async Task ProcessItemTappedAsync(DeliveryNoteSuppliersListItemViewModel model)
        {
            await base.ProcessItemTappedAsync(model);

            // Changes the remembered supplier id on the settings and hands them to
            // UpdateSettingsLocal. The start of the next refresh reads this value to preselect the
            // supplier.
            var settingsLocal = SettingsLocal;
            settingsLocal.SistGrossistmottak = model.Item.ConnectionInfoId;
            SettingsManager.UpdateSettingsLocal(settingsLocal);

            await Navigation.NavigateToAsync<DeliveryNoteListViewModel, DeliveryNoteListViewModel.NavigationData>(
                new DeliveryNoteListViewModel.NavigationData(model.Item)
            );
        }

        protected override List<SortingField> GetSortingFields()
        {
            return new List<SortingField>
                   {
                       new SortingField(SortingFieldId.DeliveryNoteSuppliersList_Name, SharedStrings.Common_Title_Name)
                   };
        }

        protected override List<Controls.FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId, SortingOrder direction)
        {
            var retVal = new List<Controls.FieldDescriptor>();

            // Any other sorting id returns an empty descriptor list.
            if (sortingId == SortingFieldId.DeliveryNoteSuppliersList_Name)
            {
                retVal.Add(new Controls.FieldDescriptor(nameof(SupplierItemModel.FormattedSupplierName), direction,
                                                        new StringIgnoreCaseComparer(nameof(SupplierItemModel.FormattedSupplierName))));
            }

            return retVal;
        }

        protected override string ListItemNamePlural => SharedStrings.List_Info_Suppliers_Pl;
        protected override string ListItemNameSingular => SharedStrings.List_Info_Suppliers_Si;

        /// <summary>
        /// No menu parameters are supplied for individual items. Only the page context menu below
        /// has a menu id.
        /// </summary>
        protected override MenuParameters GetListItemMenuParameters(DeliveryNoteSuppliersListItemViewModel itemViewModel) { return null; }

        protected override MenuParameters GetContextMenuParameters()
        {
            return new MenuParameters(MenuId.DeliveryNoteSuppliersListMenu);
        }
    }
}

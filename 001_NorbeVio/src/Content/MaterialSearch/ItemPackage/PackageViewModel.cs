/*
 * Drives the package mode of material search. A picker lists packages from the material manager,
 * and choosing one loads its lines as checkbox items. Tapping a line or using the plus/minus menu
 * opens a quantity popup, and the add action sends the checked lines to the additional-info page.
 * The constructor sets the search panel to picker-only mode and rebuilds the picker whenever the
 * panel asks for a refresh. The requested package to show is used by the first picker build and
 * then cleared, so later rebuilds fall back to the earlier selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.MaterialAdditionalInfo;
using NorbeVio.Content.MaterialSearch.Base;
using NorbeVio.Content.Shared;
using NorbeVio.Controls.Form.ValuePicker;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;

using Newtonsoft.Json;

using Syncfusion.DataSource.Extensions;

namespace NorbeVio.Content.MaterialSearch.ItemPackage
{
    internal class PackageViewModel : MaterialSearchContentViewModelBase<PackageItemViewModel, NullContext>
    {
        [JsonIgnore]
        private readonly IMaterialManager _materialManager;
        /// <summary>
        /// Runs after every item reload and is handed to each line, so the add button's visibility
        /// can be worked out again.
        /// </summary>
        private readonly Action _changeAddButtonVisibilityAction;

        /// <summary>
        /// Optional request to open a specific package. When it is non-null it also turns the
        /// pricelist checkbox on, and the first picker build clears it.
        /// </summary>
        public MaterialSearchViewModel.Package_ShowContent _packageShowContent;

        public bool ReadOnly { get; }

        public PackageViewModel(
            ISharedPreferences sharedPreferences,
            MenuController menuController,
            ISettingsManager settingsManager,
            IMaterialManager materialManager,
            IFavoriteManager favoriteManager,
            IMaterialHelperManager materialHelperManager,
            Action changeAddButtonVisibilityAction,
            MaterialSearchViewModel.Package_ShowContent packageShowContent,
            bool readOnly) 
            : base(
                  sharedPreferences,
                  menuController,
                  settingsManager,
                  materialManager,
                  favoriteManager,
                  materialHelperManager)
        {
            _materialManager = materialManager;
            _changeAddButtonVisibilityAction = changeAddButtonVisibilityAction;
            _packageShowContent = packageShowContent;
            ReadOnly = readOnly;

            SearchPanelVM.IsSearchPickerVisible = true;
            SearchPanelVM.IsSearchEntryVisible = false;
            SearchPanelVM.PickerTitle = SharedStrings.MaterialSearch_ItemPickerTitle_Packages;
            SearchPanelVM.CheckboxTitle = SharedStrings.MaterialSearch_Checkbox_Packages;
            SearchPanelVM.IsCheckboxVisible = true;
            // The checkbox is on if it was last saved as on, or if a specific package was
            // requested, so a requested package flagged ShowInPricelist is not filtered out of the
            // picker.
            SearchPanelVM.CheckboxStatus = SharedPreferences.LastUsedPackageShowInPricelist || _packageShowContent != null;
            SearchPanelVM.RefreshPickerContent += (sender, args) => 
            {
                // The preference is stored before the rebuild so the new checkbox state is both
                // saved and used by the filter in InitializePackagePicker.
                SharedPreferences.LastUsedPackageShowInPricelist = SearchPanelVM.CheckboxStatus;
                InitializePackagePicker();
            };
        }

        public void InitializePackagePicker()
        {
            List<PackagePickerItem> packages = _materialManager.GetPackages();

            // With the checkbox off, packages flagged ShowInPricelist are dropped; with it on,
            // every package returned by the manager is listed.
            if (!SearchPanelVM.CheckboxStatus)
            {
                packages = packages.Where(model => !model.Entity.ShowInPricelist).ToList();
            }

            // Captured before PickerItems is replaced so the previous choice can be found again by
            // Id afterwards.
            PickerItemModel preselectedItem = SearchPanelVM.SelectedItem;

            SearchPanelVM.PickerItems = packages
                .Select(m => new PickerItemModel(m.Entity.Id, m.Entity.Name))
                .ToList();

            PickerItemModel selectedItem = null;
            if (_packageShowContent != null)
            {
                int idToSelect = 0;

                // A requested backoffice Id takes precedence, and the package is matched by name
                // only when that Id is null or empty.
                PackagePickerItem package = packages.FirstOrDefault(package =>
                    !string.IsNullOrEmpty(_packageShowContent.PackageBackofficeId)
                    ? string.Equals(package.Entity.BackofficeId, _packageShowContent.PackageBackofficeId)
                    : string.Equals(package.Entity.Name, _packageShowContent.PackageName));

                if (package != null)
                {
                    idToSelect = package.Entity.Id;
                }

                // idToSelect stays 0 when no package matched, and in that case the request selects
                // nothing.
                if (idToSelect != 0)
                {
                    selectedItem = SearchPanelVM.PickerItems.FirstOrDefault(i => i.Id == idToSelect);
                }
            }

            // Falls back to the earlier selection only when the request found nothing, and only if
            // that Id is still listed after filtering.
            if (preselectedItem != null && selectedItem == null)
            {
                selectedItem = SearchPanelVM.PickerItems.FirstOrDefault(i => i.Id == preselectedItem.Id);
            }

            // When nothing matches, SelectedItem keeps its current value instead of being cleared.
            if (selectedItem != null)
            {
                SearchPanelVM.SelectedItem = selectedItem;
            }

            // The request is used once, so a later refresh does not force the same package again.
            _packageShowContent = null;
        }

        public override void InitializeSearchBarVM()
        {
            base.InitializeSearchBarVM();
            
            InitializePackagePicker();
        }

        protected override Task UpdateItemsImplAsync()
        {
            // Read on every reload so each line's optional content follows the currently saved
            // list option.
            MaterialSearchListOption listOption = SharedPreferences.GetMaterialSearchListOption();

            if (SearchPanelVM.SelectedItem != null)
            {
                // Loads the lines of the selected package by its picker Id, and each line gets
                // this view as its parent so IsItemEditable can read ReadOnly.
                Items = _materialManager
                    .FindPackageItems((int)SearchPanelVM.SelectedItem.Id)
                    .Select(m => new PackageItemViewModel(m, this, _changeAddButtonVisibilityAction) { OptionalContent = GetMaterialSearchOptionalContent(m.Entity, listOption) })
                    .ToObservableCollection();
            }
            else
            {
                Items = new List<PackageItemViewModel>().ToObservableCollection();
            }

            // Called after both branches, including the empty one, so the add button reflects the
            // list that was just built.
            _changeAddButtonVisibilityAction();
            return Task.FromResult(false);
        }

        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, 
            PackageItemViewModel model)
        {
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.MaterialSearchListPlusMinus:
                    await OpenAmountPicker(model);
                    break;
                default:
                    await base.ProcessListItemMenuAsync(menuItem, model);
                    break;
            }
        }

        protected Task OnOpenAmountPicker(PackageItemViewModel model, ValuePickerResult result)
        {
            if (result.Successed)
            {
                // Only a successful picker result changes the quantity; any other result leaves
                // ActualQuantity as it was.
                model.ActualQuantity = (double)result.Value;
            }

            return Task.FromResult(false);
        }

        protected override async Task ProcessItemTappedAsync(PackageItemViewModel model)
        {
            // Base tap handling runs first, and the quantity popup follows only when the view is
            // editable.
            await base.ProcessItemTappedAsync(model);

            if (!ReadOnly)
            {
                await OpenAmountPicker(model);
            }
        }

        public override async Task AddItemHandlerAsync()
        {
            // Only checked lines are sent, and nothing happens if none are checked.
            IReadOnlyCollection<PackageItemViewModel> selectedItems = Items.Where(model => model.IsChecked).ToList();

            if (selectedItems.Any())
            {
                // Navigation goes ahead only if the manager accepts the article numbers of every
                // selected line.
                if (await _materialManager.CheckItemsAreMiscOrInPriceList(selectedItems.Select(x => x.ArticleNumber).ToList()))
                {
                    // Each line carries its ActualQuantity rather than its original one, together
                    // with its entity fields, and the selected package's text is passed as the
                    // source name.
                    MaterialAdditionalInfoViewModel.NavigationData data =
                        new MaterialAdditionalInfoViewModel.NavigationData(
                            MaterialSearchSource.ItemPackages,
                            ContextData.Mode,
                            SearchPanelVM.SelectedItem.Text,
                            ContextData.OrderId,
                            ContextData.PurchaseOrderId,
                            ContextData.QuoteId,
                            selectedItems.Select(model => new MaterialAdditionalInfoItem
                            {
                                ArticleNumber = model.ArticleNumber,
                                Quantity = model.ActualQuantity,
                                ArticleNumber2 = model.ArticleNumber2,
                                Unit = model.Units,
                                Price = model.Price,
                                CostPrice = model.CostPrice,
                                Description = model.Description,
                                VATRate = model.MvaStats,
                                PurchaseOrderUnit = model.Inner.Entity.BestillingsEnhet,
                                ItemGroup = model.Inner.Entity.VareGruppe,
                                URL = model.Inner.Entity.URL
                            }).ToList());

                    await Navigation.NavigateToAsync<MaterialAdditionalInfoViewModel, MaterialAdditionalInfoViewModel.NavigationData>(data);
                }
            }
        }

        protected override string ListItemNamePlural => SharedStrings.Common_Header_Article_Pl;

        protected override string ListItemNameSingular => SharedStrings.Common_Header_Article_Si;

        private async Task OpenAmountPicker(PackageItemViewModel model)
        {
            // The popup accepts any non-negative double and starts from the line's current
            // quantity.
            ValuePickerViewModel.NavigationData data = new ValuePickerViewModel.NavigationData
            {
                ValuePickerConfig = new ValuePickerConfig
                {
                    Mode = ValuePickerMode.Double,
                    MinValue = 0d,
                    MaxValue = double.MaxValue,
                    Title = SharedStrings.Common_UnitOfMeasure_EA,
                    Value = model.ActualQuantity
                },
                ResultCallback = async result => await OnOpenAmountPicker(model, result)
            };

            await Dialog.ShowPopupAsync<ValuePickerViewModel, ValuePickerViewModel.NavigationData>(data, PopupStyles.AutoModal());
        }
    }
}

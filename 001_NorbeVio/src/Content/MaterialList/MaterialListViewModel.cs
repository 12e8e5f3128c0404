/*
 * Shows the material entries of one order as a list that can switch between standard, installed
 * and quote materials, each loaded from the material manager with the current sorting and optional
 * search filters. UpdateItemsImplAsync works out which list types the order offers, keeps the
 * sorting valid for the chosen type, and wraps each loaded model in a MaterialListItemViewModel.
 * Taps, list-item menus and barcode scans open the detail, installed-material handling or material
 * search screens. Moving quote lines into the order runs as a chain: each line opens the details
 * screen, and ReactivateAsync handles the next id when that screen returns. Moving entries to
 * another order either saves a copy on the target order plus a negative entry here, or sends the
 * user to the details screen to finish the move; changes to the "Materiell" table refresh affected
 * rows one by one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.InstalledMaterialHandling;
using NorbeVio.Content.MaterialDetails;
using NorbeVio.Content.MaterialSearch;
using NorbeVio.Content.QuoteMaterialDetails;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Timer;
using NorbeVio.Controls;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.Results;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using Newtonsoft.Json;

namespace NorbeVio.Content.MaterialList
{
    [MasterViewModel]
    public class MaterialListViewModel: MovableListViewModel<MaterialListItemViewModel, MaterialListViewModel.NavigationData>, IAcceptsResult<MaterialDetailsViewModel.ScreenResult>
    {
        /// <summary>
        /// Input for opening the screen; when either flag is set, OnInitializeAsync opens the
        /// screen with the search bar already active.
        /// </summary>
        public class NavigationData
        {
            /// <summary>
            /// Read-only after construction; every manager query and navigation in this class takes
            /// the order id from Context.OrderId.
            /// </summary>
            public int OrderId { get; }
            /// <summary>
            /// Seeds the search checkbox at start-up; in standard and installed lists the checkbox
            /// filters to zero-quantity entries, in the quote list it hides moved entries.
            /// </summary>
            public bool ShowZeroQuantityItems { get; set; }
            /// <summary>
            /// Copied into the search parameters every time search is active, whatever list type is
            /// selected.
            /// </summary>
            public bool DisplayUnfinishedPlannedQuantity { get; set; }

            public NavigationData(int orderId)
            {
                OrderId = orderId;
            }
        }

        /// <summary>
        /// Injected managers are marked to be skipped by Newtonsoft.Json serialization.
        /// </summary>
        [JsonIgnore]
        private readonly IMaterialManager _materialManager;

        [JsonIgnore]
        private readonly IOrderManager _orderManager;

        [JsonIgnore]
        private readonly IChecklistManager _checklistManager;

        [JsonIgnore]
        private readonly IInstallationManager _installationManager;

        [JsonIgnore]
        private readonly IMaterialHelperManager _materialHelperManager;

        /// <summary>
        /// Created once in the constructor in ExecuteSearch mode; its SearchText and CheckboxStatus
        /// are read into MaterialListSearchParameters on each reload.
        /// </summary>
        private readonly MaterialListSearchBarViewModel _materialSearchViewModel;

        /// <summary>
        /// Filled on the first call to GetListOptionsPickerItems and returned unchanged after that.
        /// </summary>
        private List<PickerItem> _pikerItemViewModels;

        /// <summary>
        /// The three radio models are created once, so LoadMaterialListTypes can check by reference
        /// whether the current selection is still among the offered types.
        /// </summary>
        private RadioButtonModel _standardMaterialsModel;
        private RadioButtonModel _installedMaterialsModel;
        private RadioButtonModel _quoteMaterialsModel;

        /// <summary>
        /// Quote line ids still waiting in a "move all to this order" chain; null until that menu
        /// item is first used, popped one id per saved result in ReactivateAsync and cleared when
        /// the user leaves the details screen without saving.
        /// </summary>
        private Stack<int> _idsMarkedToBeMoved;
        /// <summary>
        /// Last sorting field and direction recorded while that field was offered, used by
        /// UpdateSorting after a list type switch removes the current field.
        /// </summary>
        private SortingFieldId? _previousSorting;
        private SortingOrder? _previousSortingOrder;
        /// <summary>
        /// Ids whose move to another order failed validation; kept across reloads so the rebuilt
        /// rows show the failure marker again.
        /// </summary>
        private HashSet<int> _moveToOrderFailedIds = new HashSet<int>();

        /// <summary>
        /// Set in OnInitializeAsync to the installation manager's equipment count for the order.
        /// </summary>
        public int _orderInstallationsCount;

        /// <summary>
        /// Collects changes to the "Materiell" table; ProcessDatabaseChanges reads affected ids
        /// from here.
        /// </summary>
        private TableChangeCollector _materialChanges;

        private RadioButtonModel _selectedMaterialListTypeViewModel;
        /// <summary>
        /// Selected list type, whose Tag is a MaterialListType; assigning a different value starts
        /// a full reload through UpdateItems(true).
        /// </summary>
        public RadioButtonModel SelectedMaterialListTypeViewModel
        {
            get => _selectedMaterialListTypeViewModel;
            set
            {
                // SetField reports whether the value changed, so setting the same radio model
                // again does not reload.
                if (SetField(ref _selectedMaterialListTypeViewModel, value))
                {
                    UpdateItems(true);
                }
            }
        }

        private bool _materialListTypeSelectorIsVisible;
        /// <summary>
        /// Bound to the radio selector; computed only in the MaterialListTypeVMs setter.
        /// </summary>
        public bool MaterialListTypeSelectorIsVisible
        {
            get => _materialListTypeSelectorIsVisible;
            private set => SetField(ref _materialListTypeSelectorIsVisible, value);
        }

        private List<RadioButtonModel> _materialListTypeVMs;
        public List<RadioButtonModel> MaterialListTypeVMs
        {
            get => _materialListTypeVMs;
            private set
            {
                if (SetField(ref _materialListTypeVMs, value))
                {
                    // The selector is shown only when a non-Standard type is offered: [Standard]
                    // hides it, while [Standard, Quotes] and [Installed] both show it; entries
                    // with a null Tag are skipped.
                    MaterialListTypeSelectorIsVisible = MaterialListTypeVMs != null && MaterialListTypeVMs.Any(x => x?.Tag != null && (MaterialListType)x.Tag != MaterialListType.Standard);
                }
            }
        }

        private bool _isAddButtonVisible;
        /// <summary>
        /// Set together with IsScanButtonVisible on every reload; both stay hidden for locked
        /// orders and the quote list.
        /// </summary>
        public bool IsAddButtonVisible
        {
            get => _isAddButtonVisible;
            private set => SetField(ref _isAddButtonVisible, value);
        }

        private bool _isScanButtonVisible;
        public bool IsScanButtonVisible
        {
            get => _isScanButtonVisible;
            private set => SetField(ref _isScanButtonVisible, value);
        }

        public ICommand AddNewCommand { get; }

        /// <summary>
        /// The base list machinery gets the material-specific search bar through this override.
        /// </summary>
        public override SearchBarViewModelBase SearchBarVM => _materialSearchViewModel;

        public MaterialListViewModel(
            MenuController menuController,
            TimerMenuController timerMenuController,
            IMaterialManager materialManager,
            ISharedPreferences sharedPreferences,
            ISettingsManager settingsManager,
            IOrderManager orderManager,
            IChecklistManager checklistManager,
            IInstallationManager installationManager,
            IMaterialHelperManager materialHelperManager)
                : base(sharedPreferences, menuController, settingsManager)
        {
            _materialManager = materialManager;
            _orderManager = orderManager;
            _checklistManager = checklistManager;
            _installationManager = installationManager;
            _materialHelperManager = materialHelperManager;

            _standardMaterialsModel = new RadioButtonModel(SharedStrings.MaterialsList_Standard, MaterialListType.Standard);
            _installedMaterialsModel = new RadioButtonModel(SharedStrings.MaterialsList_Installed, MaterialListType.Installed);
            _quoteMaterialsModel = new RadioButtonModel(SharedStrings.MaterialsList_Quote, MaterialListType.Quotes);

            // The returned collector is kept so database change handling can ask for the affected
            // material ids.
            _materialChanges = SubscribeTableChanges("Materiell");

            NavigationBarVM.ShowSearchButton = true;
            NavigationBarVM.ShowTimerButton = true;
            NavigationBarVM.CanGoBack = true;
            NavigationBarVM.ShowTimerCommand = timerMenuController.GetTimerMenuCommand();
            NavigationBarVM.Title = SharedStrings.Material;

            _materialSearchViewModel = new MaterialListSearchBarViewModel
            {
                SearchTextType = SearchBarViewModelBase.SearchTypeEnum.ExecuteSearch
            };

            // The command wraps AddNew, which opens material search in add-to-order mode for this
            // order.
            AddNewCommand = new CustomCommand(async () => await AddNew());
        }

        protected override string ListItemNamePlural => SharedStrings.MaterialList_Info_Entry_Pl;
        protected override string ListItemNameSingular => SharedStrings.MaterialList_Info_Entry_Pl;

        /// <summary>
        /// Fills the order label and equipment count before base initialization, then turns on
        /// search if the navigation flags ask for it, loads the items and shows the page menu
        /// button.
        /// </summary>
        protected override async Task OnInitializeAsync()
        {
            var orderId = Context.OrderId;
            ListInfoBarViewModel.OwnerEntityName = _orderManager.GetFormattedOrderId(orderId);
            _orderInstallationsCount = _installationManager.GetEquipmentCountForOrder(orderId);

            await base.OnInitializeAsync();

            // The search bar must be initialized and activated before the first load, since
            // UpdateItemsImplAsync builds search parameters only while SearchActivated is true.
            if (Context.ShowZeroQuantityItems || Context.DisplayUnfinishedPlannedQuantity)
            {
                InitializeSearchBar();
                NavigationBarVM.SearchActivated = true;
                _materialSearchViewModel.CheckboxStatus = Context.ShowZeroQuantityItems;
            }

            await UpdateItemsAsync(false);
            InvalidatePageMenu();
        }

        protected override void InvalidatePageMenu()
        {
            NavigationBarVM.ShowPageMenuButton = true;
        }

        /// <summary>
        /// Handles results from the details screen in two modes: continuing or cancelling the
        /// quote-to-order chain, or finishing a move to another order by writing the negative entry
        /// on this order.
        /// </summary>
        public async Task ReactivateAsync(MaterialDetailsViewModel.ScreenResult result)
        {
            if (_idsMarkedToBeMoved != null && _idsMarkedToBeMoved.Any())
            {
                // A non-null material model means the last quote line was saved, so the next id is
                // popped and opened; a null model ends the chain and drops the remaining ids.
                if (result.CurrentMaterialModel != null)
                {
                    var nextId = _idsMarkedToBeMoved.Pop();
                    var nextRecord = Items.FirstOrDefault(x => x.Id == nextId);
                    await MoveItemFromQuoteToOrder(nextRecord);
                }
                else
                {
                    _idsMarkedToBeMoved.Clear();
                }
            }
            else if (result != null && result.IdForNegativeRecord != 0)
            {
                var material = _materialManager.GetMaterial(result.IdForNegativeRecord);
                // Only non-miscellaneous articles without a store take the store from the details
                // result, falling back to 0; the negative entry is then saved with store updating
                // on.
                if (material.StoreNumber == 0 && !_materialHelperManager.IsMiscellaneousItem(material.ArticleNumber))
                {
                    material.StoreNumber = result.CurrentMaterialModel?.StoreNumber ?? 0;
                }
                MoveToAnotherOrder_CreateNegativeEntry(material, true);
            }
        }

        /// <summary>
        /// Counts the unfiltered list for the current type, since null search parameters mean no
        /// filtering.
        /// </summary>
        protected override int GetTotalItemsCount() => LoadModelsList(null).Count;

        /// <summary>
        /// Installed materials have no detail screen; quote lines open the quote detail view, and
        /// other rows open material details in view or edit mode.
        /// </summary>
        protected override async Task ProcessItemTappedAsync(MaterialListItemViewModel materialListItem)
        {
            await base.ProcessItemTappedAsync(materialListItem);

            if (materialListItem.IsInstalledMaterial) { return; }

            if ((MaterialListType)SelectedMaterialListTypeViewModel.Tag == MaterialListType.Quotes)
            {
                await Navigation.NavigateToAsync<QuoteMaterialDetailsViewModel, QuoteMaterialDetailsViewModel.NavigationData>(
                    QuoteMaterialDetailsViewModel.NavigationData.View(materialListItem.InnerModel.FR_QuoteOrder, materialListItem.Id));
            }
            else
            {
                // Read-only when the row is locked, has a purchasing value above 0, is linked to
                // another material, or its order is locked; for example a row with Purchasing = 2
                // opens in view mode even on an open order.
                var viewOnly = materialListItem.IsLocked
                               || materialListItem.InnerModel.Purchasing > 0
                               || materialListItem.InnerModel.RelatedMaterialId != 0
                               || _orderManager.IsOrderLocked(materialListItem.InnerModel.OrderNumber.GetValueOrDefault());

                await Navigation.NavigateToAsync<MaterialDetailsViewModel, MaterialDetailsViewModel.NavigationData>(viewOnly
                    ? MaterialDetailsViewModel.NavigationData.View(materialListItem.InnerModel.MaterialId, Context.OrderId)
                    : MaterialDetailsViewModel.NavigationData.Edit(materialListItem.InnerModel.MaterialId, Context.OrderId));
            }
        }

        /// <summary>
        /// Rebuilds the offered list types in the fixed order Standard, Installed, Quotes, whatever
        /// order the manager returns them in.
        /// </summary>
        private void LoadMaterialListTypes()
        {
            var orderMaterialListTypes = _materialManager.GetMaterialListTypes(Context.OrderId);

            var materialListTypeVms = new List<RadioButtonModel>(3);

            if (orderMaterialListTypes.Contains(MaterialListType.Standard))
            {
                materialListTypeVms.Add(_standardMaterialsModel);
            }
            if (orderMaterialListTypes.Contains(MaterialListType.Installed))
            {
                materialListTypeVms.Add(_installedMaterialsModel);
            }
            if (orderMaterialListTypes.Contains(MaterialListType.Quotes))
            {
                materialListTypeVms.Add(_quoteMaterialsModel);
            }

            MaterialListTypeVMs = materialListTypeVms;

            // If the selection is no longer offered, the first offered type is chosen, or null
            // when the order has none.
            if (!MaterialListTypeVMs.Contains(_selectedMaterialListTypeViewModel))
            {
                // Writes the backing field directly so no second UpdateItems(true) starts from
                // inside the running reload; the change event is raised by hand for the view.
                _selectedMaterialListTypeViewModel = MaterialListTypeVMs.FirstOrDefault();
                OnPropertyChanged(nameof(SelectedMaterialListTypeViewModel));
            }
        }

        /// <summary>
        /// The page menu gets quote mode only when a quote list is selected; a null selection
        /// counts as non-quote.
        /// </summary>
        protected override MenuParameters GetContextMenuParameters()
        {
            var quoteMode = SelectedMaterialListTypeViewModel != null && (MaterialListType)SelectedMaterialListTypeViewModel.Tag == MaterialListType.Quotes;
            return new MaterialListMenuParameters(MenuId.MaterialListMenu, Context.OrderId, quoteMode);
        }

        protected override async Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
        {
            switch (menuItem.MenuId)
            {
                //Move all to this order
                case MenuItemModelId.MaterialListMoveQuoteOrder:
                    // Collects quote lines not yet added to the order; reversing them puts the
                    // first list item on top of the stack, so for rows 5, 7, 9 the stack pops 5,
                    // then 7, then 9.
                    var idsToAdd = Items.Where(x => !x.IsAddedToOrder).Select(x => x.Id).Reverse();
                    _idsMarkedToBeMoved = new Stack<int>(idsToAdd);

                    // With every line already added, the stack is empty and nothing opens; the
                    // first id is popped here and the rest are handled in ReactivateAsync.
                    if (_idsMarkedToBeMoved.Count > 0)
                    {
                        var firstId = _idsMarkedToBeMoved.Pop();
                        var firstRecord = Items.FirstOrDefault(x => x.Id == firstId);
                        await MoveItemFromQuoteToOrder(firstRecord);
                    }

                    break;
                //Move to another order
                case MenuItemModelId.MaterialListItemContextMoveToAnotherOrderAll:
                    await MoveToAnotherOrderAll();
                    break;
                default:
                    await base.ProcessContextMenuItemAsync(menuItem);
                    break;
            }
        }

        /// <summary>
        /// Full reload: refreshes the offered types, fixes up sorting, works out button visibility,
        /// builds optional search parameters and replaces Items with new row view models.
        /// </summary>
        protected override Task UpdateItemsImplAsync()
        {
            LoadMaterialListTypes();

            // An order offering no list types leaves the selection null, so the list is emptied
            // instead of loaded.
            if (SelectedMaterialListTypeViewModel == null)
            {
                Items = new ObservableCollection<MaterialListItemViewModel>();
                return Task.CompletedTask;
            }

            // Sorting must be corrected before loading, because LoadModelsList passes
            // GetSortingInfo to the manager.
            UpdateSorting();

            var isQuoteOrder = (MaterialListType)SelectedMaterialListTypeViewModel.Tag == MaterialListType.Quotes;
            // An order counts as locked when the order manager says so or mandatory checklist
            // points are unfinished; adding and scanning are then hidden, as they are in the quote
            // list.
            var orderLocked = _orderManager.IsOrderLocked(Context.OrderId) || _checklistManager.OrderHasUnfinishedMandatoryPoints(Context.OrderId);
            IsAddButtonVisible = IsScanButtonVisible = !orderLocked && !isQuoteOrder;

            MaterialListSearchParameters searchParams = null;

            // Without an active search the parameters stay null, which loads the whole list.
            if (NavigationBarVM.SearchActivated)
            {
                // The one checkbox means different things by mode: checked in a quote list gives
                // HideMovedEntries = true and ZeroQuantityOnly = false, checked in a standard list
                // gives the reverse.
                searchParams = new MaterialListSearchParameters()
                {
                    SearchText = _materialSearchViewModel.SearchText,
                    ZeroQuantityOnly = !isQuoteOrder && _materialSearchViewModel.CheckboxStatus,
                    HideMovedEntries = isQuoteOrder && _materialSearchViewModel.CheckboxStatus,
                    DisplayUnfinishedPlannedQuantity = Context.DisplayUnfinishedPlannedQuantity
                };
            }

            var materials = LoadModelsList(searchParams);

            Items = new ObservableCollection<MaterialListItemViewModel>(materials.Select(m =>
            {
                var materialListItemViewModel = new MaterialListItemViewModel(m, this);
                // Rows whose move failed in MoveToAnotherOrderAll get their failure marker back
                // after each rebuild.
                if (_moveToOrderFailedIds.Contains(materialListItemViewModel.Id))
                {
                    materialListItemViewModel.IsMoveToOrderFailedVisible = true;
                }
                return materialListItemViewModel;
            }));

            return Task.CompletedTask;
        }

        /// <summary>
        /// Single-row refresh for database changes, supported only in the standard list; any other
        /// type returns null.
        /// </summary>
        protected override MaterialListItemViewModel GetUpdatedModelByKey(int key)
        {
            var selectedMaterialListType = SelectedMaterialListTypeViewModel?.Tag as MaterialListType?;

            if (selectedMaterialListType != MaterialListType.Standard)
            {
                return null;
            }

            MaterialListItemModel materialItemModel = _materialManager.GetStandardMaterialsListOneItem(Context.OrderId, key);
            // Returns null when the row no longer exists or now belongs to another order, for
            // example after a move.
            if (materialItemModel == null || materialItemModel.OrderNumber != Context.OrderId)
            {
                return null;
            }

            return new MaterialListItemViewModel(materialItemModel, this);
        }

        /// <summary>
        /// Uses the ids gathered by the "Materiell" collector rather than the passed change list,
        /// and updates rows only when at least one entry has ids.
        /// </summary>
        protected override async Task ProcessDatabaseChanges(List<DatabaseChange> changes)
        {
            var affectedMaterialIds = _materialChanges.GetAffectedIds();
            if (affectedMaterialIds != null)
            {
                if (affectedMaterialIds.Any(x => x.Value.Any()))
                {
                    await ProcessDatabaseChangesUpdateIndividualItems(affectedMaterialIds, true);
                }
            }
        }

        /// <summary>
        /// Loads the list for the selected type with the current sorting; the selection must not be
        /// null, since its Tag is cast directly, and an unknown type gives null.
        /// </summary>
        private List<MaterialListItemModel> LoadModelsList(MaterialListSearchParameters searchParams)
        {
            switch ((MaterialListType)SelectedMaterialListTypeViewModel.Tag)
            {
                case MaterialListType.Standard:
                    return _materialManager.GetStandardMaterialsList(Context.OrderId, GetSortingInfo(), searchParams);
                case MaterialListType.Installed:
                    return _materialManager.GetInstalledMaterialsList(Context.OrderId, GetSortingInfo(), searchParams);
                case MaterialListType.Quotes:
                    return _materialManager.GetQuoteOrderMaterialsList(Context.OrderId, GetSortingInfo(), searchParams);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Rebuilds SortingFieldList on every call; the quote list offers article number and
        /// description only, the other lists add store.
        /// </summary>
        protected override List<SortingField> GetSortingFields()
        {
            SortingFieldList = new List<SortingField>();

            var quoteMode = SelectedMaterialListTypeViewModel != null && (MaterialListType)SelectedMaterialListTypeViewModel.Tag == MaterialListType.Quotes;

            SortingFieldList.Add(new SortingField(SortingFieldId.MaterialList_ArticleNo, SharedStrings.MaterialList_ArticleNo));
            SortingFieldList.Add(new SortingField(SortingFieldId.MaterialList_Description, SharedStrings.MaterialList_Description));

            if (!quoteMode)
            {
                SortingFieldList.Add(new SortingField(SortingFieldId.MaterialList_Store, SharedStrings.MaterialList_Store));
            }

            return SortingFieldList;
        }

        /// <summary>
        /// Maps a sorting field to the row view model property it sorts on; an unknown id gives an
        /// empty list.
        /// </summary>
        protected override List<FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId, SortingOrder direction)
        {
            var fields = new List<FieldDescriptor>();
            switch (sortingId)
            {
                case SortingFieldId.MaterialList_ArticleNo:
                    fields.Add(new FieldDescriptor(nameof(MaterialListItemViewModel.ArticleNumber), direction));
                    break;
                case SortingFieldId.MaterialList_Description:
                    fields.Add(new FieldDescriptor(nameof(MaterialListItemViewModel.DescriptionText), direction));
                    break;
                case SortingFieldId.MaterialList_Store:
                    fields.Add(new FieldDescriptor(nameof(MaterialListItemViewModel.StoreName), direction));
                    break;
            }
            return fields;
        }

        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, MaterialListItemViewModel model)
        {
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.MaterialListItemCopy:

                    if (model != null)
                    {
                        await Navigation.NavigateToAsync<MaterialDetailsViewModel, MaterialDetailsViewModel.NavigationData>(
                            MaterialDetailsViewModel.NavigationData.Copy(model.InnerModel.MaterialId, Context.OrderId));
                    }

                    break;
                case MenuItemModelId.MaterialListItemDelete:

                    // The entry is deleted only after the user confirms; the list itself is not
                    // reloaded here.
                    var choice = await Dialog.ShowMessage(SharedStrings.Message_DeleteEntry, null, SharedStrings.Yes, SharedStrings.No);

                    if (choice)
                    {
                        _materialManager.Delete(model.InnerModel);
                    }

                    break;
                case MenuItemModelId.MaterialListItemTotalForArticle:
                    await ShowTotalItemsForArticle(model);
                    break;
                case MenuItemModelId.MaterialListItemAddInstalled:
                    // Installed rows pass their installed-material id and other rows their own id,
                    // with the flag telling the handling screen which kind it got.
                    await Navigation.NavigateToAsync<InstalledMaterialHandlingViewModel, InstalledMaterialHandlingViewModel.NavigationData>(
                        InstalledMaterialHandlingViewModel.NavigationData.Add(model.IsInstalledMaterial ? model.InnerModel.IdInstalledMaterial : model.Id, Context.OrderId, model.IsInstalledMaterial));
                    break;
                case MenuItemModelId.MaterialListItemRemoveInstalled:
                    await Navigation.NavigateToAsync<InstalledMaterialHandlingViewModel, InstalledMaterialHandlingViewModel.NavigationData>(
                        InstalledMaterialHandlingViewModel.NavigationData.Remove(model.IsInstalledMaterial ? model.InnerModel.IdInstalledMaterial : model.Id, Context.OrderId, model.IsInstalledMaterial));
                    break;
                case MenuItemModelId.MaterialListItemReplaceInstalled:
                    await Navigation.NavigateToAsync<InstalledMaterialHandlingViewModel, InstalledMaterialHandlingViewModel.NavigationData>(
                        InstalledMaterialHandlingViewModel.NavigationData.Replace(model.IsInstalledMaterial ? model.InnerModel.IdInstalledMaterial : model.Id, Context.OrderId, model.IsInstalledMaterial));
                    break;
                //Add to order
                case MenuItemModelId.MaterialListItemMoveQuoteOrder:
                    await MoveItemFromQuoteToOrder(model);
                    break;
                case MenuItemModelId.MaterialListItemShowPackageContent:
                    await Navigation.NavigateToAsync<MaterialSearchViewModel, MaterialSearchViewModel.NavigationData>(
                        MaterialSearchViewModel.NavigationData.ArticlePackageInfo(model.ArticleNumber, model.DescriptionText));
                    break;
                case MenuItemModelId.MaterialListItemContextMoveToAnotherOrder:
                    await MoveToAnotherOrder(model);
                    break;
            }
        }

        /// <summary>
        /// Prepares an unsaved material (MaterialId 0) for this order dated today, copying article,
        /// supplier, quantity, groupings, installation and prices from the quote line, with the
        /// store reset to 0.
        /// </summary>
        private async Task MoveItemFromQuoteToOrder(MaterialListItemViewModel model)
        {
            var materialForCopy = new MaterialItemModel
            {
                MaterialId = 0,
                OrderId = Context.OrderId,
                Date = DateTime.Today,
                ArticleNumber = model.ArticleNumber,
                Description = model.DescriptionText,
                FK_Supplier = model.SupplierId,
                Unit = model.InnerModel.Unit,
                ActualQuantity = model.Quantity,
                Grouping1 = model.InnerModel.Grouping1,
                Grouping2 = model.InnerModel.Grouping2,
                Grouping3 = model.InnerModel.Grouping3,
                InstallationId =  model.InnerModel.InstallationId,
                CustomerPrice = model.Price,
                Vat = model.InnerModel.VatRate,
                CostPrice = model.InnerModel.CostPrice,
                AgreedPrice = model.InnerModel.AgreedPrice,
                SerialNumber = model.InnerModel.SerialNumber,
                ArticleNumber2 = model.InnerModel.ArticleNumber2,
                ItemGroup = model.InnerModel.ItemGroup,
                StoreNumber = 0
            };
            // The quote line id travels with the copy; when the details screen returns,
            // ReactivateAsync continues the chain if one is running.
            await Navigation.NavigateToAsync<MaterialDetailsViewModel, MaterialDetailsViewModel.NavigationData>(
                MaterialDetailsViewModel.NavigationData.CopyFromQuote(materialForCopy, model.Id));
        }

        /// <summary>
        /// Shows a popup with the new and old totals for the article on this order; nothing is
        /// shown when the manager returns null.
        /// </summary>
        private async Task ShowTotalItemsForArticle(MaterialListItemViewModel materialItemViewModel)
        {
            var totalSum = _materialManager.GetTotalForArticle(Context.OrderId, materialItemViewModel.ArticleNumber);
            if (totalSum != null)
            {
                var totalNew = totalSum.NewQuantity;
                var totalOld = totalSum.OldQuantity;

                var parameters = new MaterialsCountPopupParameters(totalNew, totalOld, materialItemViewModel.ArticleNumber, materialItemViewModel.DescriptionText);
                await Dialog.ShowPopupAsync<MaterialsCountPopupViewModel, MaterialsCountPopupParameters>(parameters, PopupStyles.Medium());
            }
        }

        protected override ICollection<PickerItem> GetListOptionsPickerItems()
        {
            return _pikerItemViewModels ?? (_pikerItemViewModels = new List<PickerItem>
            {
                new PickerItem(MaterialsListOptionalContent.Description, SharedStrings.MaterialList_Description),
                new PickerItem(MaterialsListOptionalContent.AtricleNo2, SharedStrings.MaterialSearch_Article2),
                new PickerItem(MaterialsListOptionalContent.Category, SharedStrings.Common_Category),
                new PickerItem(MaterialsListOptionalContent.Date, SharedStrings.MaterialList_Date),
                new PickerItem(MaterialsListOptionalContent.EmployeeName, SharedStrings.MaterialList_EmployeeName),
                new PickerItem(MaterialsListOptionalContent.Equipment, SharedStrings.MaterialList_Equipment),
                new PickerItem(MaterialsListOptionalContent.Reference, SharedStrings.MaterialList_Reference),
                new PickerItem(MaterialsListOptionalContent.SerialNo, SharedStrings.MaterialList_SerialNo),
                new PickerItem(MaterialsListOptionalContent.Unit, SharedStrings.MaterialList_Unit),
                new PickerItem(MaterialsListOptionalContent.Wholesaler, SharedStrings.MaterialList_Wholesaler)
            });
        }

        /// <summary>
        /// Saves the chosen extra column in shared preferences, closes the picker popup and reloads
        /// so the rows show the new field.
        /// </summary>
        protected override async Task OnListOptionsChangedAsync(PickerItem pickerItem)
        {
            var field = (MaterialsListOptionalContent)pickerItem.Key;

            SharedPreferences.SetMaterialsListOptionalField(field);

            await Dialog.ClosePopupAsync();
            await UpdateItemsAsync(false);
        }

        /// <summary>
        /// The saved preference gives the option currently marked in the picker.
        /// </summary>
        protected override object GetCurrentListOptionKey()
        {
            return SharedPreferences.GetMaterialsListOptionalField();
        }

        /// <summary>
        /// Called with a row view model, which gets this view model in its constructor; marks that
        /// material as finished and refreshes only that row.
        /// </summary>
        public void UpdateMaterial(MaterialListItemViewModel materialListItemViewModel)
        {
            _materialManager.SetMaterialAsFinished(materialListItemViewModel.Id);
            materialListItemViewModel.Refresh();
        }

        protected override MenuParameters GetListItemMenuParameters(MaterialListItemViewModel itemViewModel)
        {
            return new MaterialItemMenuParameters(MenuId.MaterialListItemContextMenu, Context.OrderId, itemViewModel.InnerModel);
        }

        private async Task AddNew()
        {
            await Navigation.NavigateToAsync<MaterialSearchViewModel, MaterialSearchViewModel.NavigationData>(MaterialSearchViewModel.NavigationData.AddToOrder(Context.OrderId, 0));
        }

        /// <summary>
        /// Keeps the sorting field valid for the current list type and remembers field and
        /// direction while the field is offered.
        /// </summary>
        private void UpdateSorting()
        {
            var previousSorting = GetSortingFieldId();
            var previousSortingOrder = GetSortingOrder();

            var currentSortingFields = GetSortingFields();
            var previousSortingIsAvailable = currentSortingFields.Any(x => x.Id == previousSorting);

            // When the current field is not offered but the remembered one is, the remembered
            // field is restored; otherwise the current field stays if offered, or the default
            // field is used.
            if (!previousSortingIsAvailable && _previousSorting != null && currentSortingFields.Count(x => x.Id == _previousSorting) > 0)
            {
                SetSortingField((SortingFieldId)_previousSorting);
            }
            else
            {
                // Example: sorted by Store in the standard list, then switched to quotes; Store is
                // gone and the remembered field is also Store, so the default field is used.
                var defFieldId = currentSortingFields.FirstOrDefault(x => x.Id == previousSorting)?.Id ?? GetDefaultSortingFieldId();
                SetSortingField(defFieldId);
            }

            // The remembered direction is reapplied whenever the current field had to be replaced.
            if (!previousSortingIsAvailable && _previousSortingOrder != null)
            {
                SetSortingOrder((SortingOrder)_previousSortingOrder);
            }

            // Only a field offered in the current list is remembered, so switching to quotes never
            // overwrites the Store choice saved from the standard list.
            if (previousSortingIsAvailable)
            {
                _previousSorting = previousSorting;
                _previousSortingOrder = previousSortingOrder;
            }
        }

        /// <summary>
        /// Looks for an unlocked row whose article number matches the scan, ignoring case, then
        /// tries article number 2, and opens that row for editing.
        /// </summary>
        protected override async void OnBarcodeScanned(ScanResult result)
        {
            if (result != null && result.IsSuccessfulScan && !string.IsNullOrEmpty(result.Text))
            {
                var material = Items.FirstOrDefault(item => result.Text.Equals(item.ArticleNumber, StringComparison.OrdinalIgnoreCase) && !item.IsLocked);

                if (material == null)
                {
                    material = Items.FirstOrDefault(item => result.Text.Equals(item.InnerModel.ArticleNumber2, StringComparison.OrdinalIgnoreCase) && !item.IsLocked);
                }

                if (material != null)
                {
                    await Navigation.NavigateToAsync<MaterialDetailsViewModel, MaterialDetailsViewModel.NavigationData>(MaterialDetailsViewModel.NavigationData.Edit(material.Id, Context.OrderId));
                    return;
                }

                // With no matching row, a new material is opened with the scanned number only if
                // the article is miscellaneous or in the price list; otherwise the scan does
                // nothing.
                if (await _materialManager.CheckItemsAreMiscOrInPriceList(new List<string> { result.Text }))
                {
                    await Navigation.NavigateToAsync<MaterialDetailsViewModel, MaterialDetailsViewModel.NavigationData>(MaterialDetailsViewModel.NavigationData.AddWithNumber(Context.OrderId, 0, result.Text));
                }
            }
        }

        /// <summary>
        /// Checks the material's installation and groupings against the target order using the
        /// shared validation from the base class.
        /// </summary>
        private bool MoveToAnotherOrder_Validate(Ordre orderModel, MaterialItemModel materialModel)
        {
            return MoveToAnotherOrder_ValidateCommon(orderModel, materialModel.InstallationId, null, materialModel.Grouping1, materialModel.Grouping2, materialModel.Grouping3, _installationManager, _orderManager);
        }

        /// <summary>
        /// Writes an offsetting record on this order: for a moved quantity of 4 it saves a new
        /// unlocked record with -4, so 4 and -4 sum to zero here, then marks this order as changed.
        /// </summary>
        private void MoveToAnotherOrder_CreateNegativeEntry(MaterialItemModel materialModel, bool updateStore)
        {
            var negativeOrderExportRecordForPreparation = materialModel.Copy();
            negativeOrderExportRecordForPreparation.ActualQuantity = -materialModel.ActualQuantity;
            negativeOrderExportRecordForPreparation.Locked = 0;
            negativeOrderExportRecordForPreparation.MaterialId = 0;
            negativeOrderExportRecordForPreparation.OrderId = Context.OrderId;
            _materialManager.SaveOrderMaterial(negativeOrderExportRecordForPreparation, 0, updateStore, 0, false);
            _orderManager.MarkOrderAsChanged(Context.OrderId);
        }

        /// <summary>
        /// Saves the material on the target order and, for a saved record with a non-zero quantity,
        /// leaves the original here and adds the negative entry.
        /// </summary>
        private void MoveToAnotherOrder_Save(MaterialItemModel materialModel, Ordre orderModel)
        {
            if (materialModel == null)
            {
                throw new ArgumentException("Missing record for moving of entries between orders");
            }

            // Non-miscellaneous articles without a store get the default store from settings; this
            // is set on the source model, so the negative entry carries it too.
            if (materialModel.StoreNumber == 0 && !_materialHelperManager.IsMiscellaneousItem(materialModel.ArticleNumber))
            {
                materialModel.StoreNumber = SettingsManager.GetSettings().DefaultStoreId;
            }

            // Worked out before the copy: MaterialId 12 with quantity 3 needs a negative record,
            // while MaterialId 12 with quantity 0, or a MaterialId of 0 or below, does not.
            var needsNegativeRecord = (materialModel.MaterialId > 0) && (materialModel.ActualQuantity != 0);

            var materialData = materialModel.Copy();
            materialData.OrderId = orderModel.IdOrdre;
            materialData.Locked = 0;
            // Groupings the target order does not use are cleared: Grouping1 when KB1 is off,
            // Grouping2 when KB2 is off, Grouping3 when Fase is 0.
            if (!orderModel.KB1) materialData.Grouping1 = "";
            if (!orderModel.KB2) materialData.Grouping2 = "";
            if (orderModel.Fase == 0) materialData.Grouping3 = "";

            var installationsCount = _installationManager.GetInstallationLinkedToOrder(orderModel.IdOrdre, 0).Count;
            // With fewer than two installations linked to the target order, the copy takes the
            // order's installation.
            if (installationsCount < 2)
            {
                materialData.InstallationId = orderModel.FRInstallation;
            }

            if (needsNegativeRecord)
            {
                // Resetting the id makes the target copy a new record, so the original stays on
                // this order next to its negative entry.
                materialData.MaterialId = 0;
            }

            _materialManager.SaveOrderMaterial(materialData, 0, false, 0, false);
            _orderManager.MarkOrderAsChanged(orderModel.IdOrdre);

            if (needsNegativeRecord)
            {
                MoveToAnotherOrder_CreateNegativeEntry(materialModel, false);
            }
        }

        /// <summary>
        /// Runs the shared move flow for one row; for each chosen target order the callback either
        /// saves at once or opens the details screen so the user can fix the entry.
        /// </summary>
        private async Task MoveToAnotherOrder(MaterialListItemViewModel materialListModel)
        {
            if (materialListModel == null)
            {
                throw new ArgumentException("Missing record for moving of entries between orders");
            }

            var materialModel = _materialManager.GetMaterial(materialListModel.Id);

            await MoveToAnotherOrder_Generic(async (orderModel) =>
            {
                var validation = MoveToAnotherOrder_Validate(orderModel, materialModel);

                if (!validation)
                {
                    // On failed validation the details screen gets the target order and whether a
                    // negative record is needed; when it returns, ReactivateAsync creates that
                    // record.
                    await Navigation.NavigateToAsync<MaterialDetailsViewModel, MaterialDetailsViewModel.NavigationData>(MaterialDetailsViewModel.NavigationData.MoveToAnotherOrder(materialListModel.InnerModel.MaterialId, orderModel.IdOrdre, (materialModel.MaterialId > 0) && (materialModel.ActualQuantity != 0)));
                    return false;
                }
                else
                {
                    MoveToAnotherOrder_Save(materialModel, orderModel);
                    return true;
                }
            }, _orderManager, Context.OrderId, false);
        }

        private async Task MoveToAnotherOrderAll()
        {
            // Only rows with a negative id are offered for moving; with none, an error message is
            // shown and nothing happens.
            var unsyncedItems = Items.Where(material => material.Id < 0).ToList(); //Only items new to the order can be moved to another order
            if (unsyncedItems == null || unsyncedItems.Count() == 0)
            {
                await Dialog.ShowMessage(SharedStrings.MoveToAnotherOrder_Error);
                return;
            }

            await MoveToAnotherOrder_Generic(async (orderModel) =>
            {

                var movedItemsCount = 0;
                var failedItemsCount = 0;
                // Rows are validated and saved on the main thread; rows that fail are flagged and
                // their ids stored so later reloads keep the marker.
                ThreadHelper.BeginInvokeOnMainThread(() =>
                {
                    foreach (var item in unsyncedItems)
                    {
                        var materialModel = _materialManager.GetMaterial(item.Id);
                        if (!MoveToAnotherOrder_Validate(orderModel, materialModel))
                        {
                            failedItemsCount++;
                            var currentFailedListItem = Items.FirstOrDefault(mat => mat.Id == item.Id);
                            if (currentFailedListItem != null)
                            {
                                currentFailedListItem.IsMoveToOrderFailedVisible = true;
                                ListViewItemUpdater.RefreshListViewItem(currentFailedListItem);
                                _moveToOrderFailedIds.Add(item.Id);
                            }
                        }
                        else
                        {
                            movedItemsCount++;
                            MoveToAnotherOrder_Save(materialModel, orderModel);
                        }
                    }
                });
                // Reports moved and failed counts, and tells the shared flow a move happened only
                // when at least one row counted as moved.
                await Dialog.ShowMessage(MoveToAnotherOrder_GetResultMessage(movedItemsCount, failedItemsCount));

                return movedItemsCount > 0;

            }, _orderManager, Context.OrderId, true);
        }
    }
}

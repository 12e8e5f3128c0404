/*
 * Shows the article lines of one purchase order as a sortable list, where the user can add, send,
 * copy, delete and requantify lines while the list stays in step with database changes. The caller
 * passes a NavigationData as Context, and OnInitializeAsync uses it to set the title and read-only
 * state, rebuild the page menu, load every row and then work out which floating buttons to show.
 * Row changes from the table subscribed in the constructor go to ProcessDatabaseChanges, which
 * rereads the lines and patches Items on the main thread. Quantity edits rely on an order of
 * calls: OpenValuePicker sets SelectedItem before the popup opens, and the popup's callback
 * OnValueChanged writes to whichever row SelectedItem holds at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.ViewModels;
using NorbeVio.Controls.Form.ValuePicker;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Messaging;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using NorbeVio.Controls;
using NorbeVio.Content.MaterialSearch;
using NorbeVio.Content.PurchaseOrders.Helper;
using NorbeVio.Content.PurchaseOrderSend;
using NorbeVio.Bll.Services.SupplierRemote;

namespace NorbeVio.Content.PurchaseOrders
{
    /// <summary>
    /// Screen state for the lines of a purchase order. It accepts results from both send screens,
    /// and either result makes this screen navigate back as well.
    /// </summary>
    public class PurchaseOrderListItemListViewModel
        : ListViewModel<PurchaseOrderListItemListTemplate, PurchaseOrderListItemListViewModel.NavigationData>,
          IAcceptsResult<PurchaseOrderSendGeneralViewModel.ScreenResult>,
          IAcceptsResult<PurchaseOrderSendDeliveryViewModel.ScreenResult>
    {
        /// <summary>
        /// Passed on navigation and read afterwards as Context. Model is the purchase order whose
        /// lines are listed.
        /// </summary>
        public class NavigationData
        {
            /// <summary>
            /// Purchase order
            /// </summary>
            public PurchaseOrderListModel Model;

            /// <summary>
            /// Not used by this class itself. It is handed unchanged to every row template.
            /// </summary>
            public Mode Mode;

            public bool IsReadOnly;

            /// <summary>
            /// Optional and null by default. When set, each row gets the first ArticleList entry
            /// whose ArticleNumber equals the row's ItemNumber, or null when no entry matches.
            /// </summary>
            public CheckSupplierStatusResponse CheckSupplierData { get; set; }

            public NavigationData(PurchaseOrderListModel model, Mode mode, bool isReadOnly, CheckSupplierStatusResponse checkSupplierData = null)
            {
                Model = model;
                Mode = mode;
                IsReadOnly = isReadOnly;
                CheckSupplierData = checkSupplierData;
            }
        }

        public enum Mode { Standard, CheckSupplier }

        private readonly IPurchaseOrderManager _purchaseOrderManager;

        private readonly IMaterialHelperManager _materialHelperManager;

        private readonly IPurchaseOrderListItemContextMenuManager _purchaseOrderListItemContextMenuManager;
        private readonly IPurchaseOrderHelper _purchaseOrderHelper;

        /// <summary>
        /// Created in the constructor so that changes are collected from the start.
        /// ProcessDatabaseChanges drains it through GetChanges.
        /// </summary>
        private readonly TableChangeCollector _purchaseOrderItemChanges;

        /// <summary>
        /// Copied from Context during initialisation. It gates CanAddNew and CanSend and is passed
        /// into the page menu parameters.
        /// </summary>
        public bool IsReadOnly { get; set; }
        public ILingvoNumericResolver LingvoResolver;

        protected override string ListItemNamePlural => SharedStrings.Common_Header_Article_Pl;

        protected override string ListItemNameSingular => SharedStrings.Common_Header_Article_Si;
        public ICommand AddNewCommand { get; }

        public ICommand SendCommand { get; }

        public ICommand CopyCommand { get; }

        public ICommand ShowInfoCommand { get; }

        private bool _canAddNew;
        public bool CanAddNew
        {
            get => _canAddNew;
            set => SetField(ref _canAddNew, value);
        }

        private bool _canSend;
        public bool CanSend
        {
            get => _canSend;
            set => SetField(ref _canSend, value);
        }

        private bool _canCopy;
        public bool CanCopy
        {
            get => _canCopy;
            set => SetField(ref _canCopy, value);
        }

        private bool _canShowInfo;
        public bool CanShowInfo
        {
            get => _canShowInfo;
            set => SetField(ref _canShowInfo, value);
        }

        public PurchaseOrderListItemListViewModel(ILingvoNumericResolver lingvoResolver, ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager,
                                                  IPurchaseOrderManager purchaseOrderManager, IMaterialHelperManager materialHelperManager, IPurchaseOrderListItemContextMenuManager purchaseOrderListItemContextMenuManager, IPurchaseOrderHelper purchaseOrderHelper)
            : base(sharedPreferences, menuController, settingsManager)
        {
            _purchaseOrderManager = purchaseOrderManager;
            _materialHelperManager = materialHelperManager;
            _purchaseOrderListItemContextMenuManager = purchaseOrderListItemContextMenuManager;
            _purchaseOrderHelper = purchaseOrderHelper;

            // Back goes to the previous screen, and the page menu button is shown so the menu from
            // GetContextMenuParameters can be opened.
            NavigationBarVM.CanGoBack = true;
            NavigationBarVM.BackCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());
            NavigationBarVM.ShowPageMenuButton = true;

            LingvoResolver = lingvoResolver;

            AddNewCommand = new CustomCommand(async () => await AddNewCommandHandler());
            SendCommand = new CustomCommand(async () => await SendCommandHandler());
            // Copy and info act on the whole purchase order, not on a row. Context is read only
            // when the command runs, so creating these commands before initialisation is fine.
            CopyCommand = new CustomCommand(async () => await _purchaseOrderHelper.OpenAddPurchaseOrder(PurchaseOrderEditorViewModel.PurchaseOrderModeType.Copy, Context.Model.Id));
            ShowInfoCommand = new CustomCommand(async () => await _purchaseOrderHelper.ShowPurchaseOrderInfo(Context.Model.Id));

            // Subscribes to the table named "BestillingVare"; the returned collector feeds
            // ProcessDatabaseChanges.
            _purchaseOrderItemChanges = SubscribeTableChanges("BestillingVare"); 
        }

        /// <summary>
        /// Every row gets the same context menu whatever the row is.
        /// </summary>
        protected override MenuParameters GetListItemMenuParameters(PurchaseOrderListItemListTemplate itemViewModel)
        {
            return new MenuParameters(MenuId.PurchaseOrderListItemListContextMenu, true);
        }

        /// <summary>
        /// Page menu actions: send reuses the send button's handler, supplier check opens the query
        /// screen for the current order, and any other item is handled by the base class.
        /// </summary>
        protected override async Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
        {
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.PurchaseOrderListItemSend:
                    await SendCommandHandler();
                    break;

                case MenuItemModelId.PurchaseOrderListItemCheckSupplierStatus:
                    await Navigation.NavigateToAsync<QuerySupplierViewModel, QuerySupplierViewModel.NavigationData>(new QuerySupplierViewModel.NavigationData(Context.Model));
                    break;

                default:
                    await base.ProcessContextMenuItemAsync(menuItem);
                    break;
            }
        }

        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, PurchaseOrderListItemListTemplate itemViewModel)
        {
            // The base class handles the item first, then the cases below add their own work.
            await base.ProcessListItemMenuAsync(menuItem, itemViewModel);

            switch (menuItem.MenuId)
            {
                case MenuItemModelId.PurchaseOrderListItemCopy:
                    // Only the manager is called, and Items is left unchanged. A copied line
                    // appears only when a reload or a change notification brings it in.
                    _purchaseOrderManager.CopyPurchaseOrderListItem(itemViewModel.Model.Id);
                    break;

                case MenuItemModelId.PurchaseOrderListItemDelete:
                    // The row is removed locally because ProcessDatabaseChanges ignores Delete
                    // changes, so no notification would take the row out of the list.
                    _purchaseOrderManager.DeletePurchaseOrderListItem(itemViewModel.Model.Id);

                    await RemoveItem(itemViewModel);
                    UpdateFloatingButtons();
                    break;
            }
        }

        protected override MenuParameters GetContextMenuParameters()
        {
            // Carries IsReadOnly and the order so the page menu can adapt its items. IsReadOnly
            // must already be set before the menu is built.
            return new PurchaseOrderListItemListMenuParameters(MenuId.PurchaseOrderListItemListMenu, IsReadOnly, Context.Model);
        }

        protected override async Task OnInitializeAsync()
        {
            // The title is set before base initialisation runs.
            NavigationBarVM.Title = Context.Model.Name;
            await base.OnInitializeAsync();
            
            // IsReadOnly is a plain auto-property, so the change notification is raised by hand
            // for bindings.
            IsReadOnly = Context.IsReadOnly;
            OnPropertyChanged(nameof(IsReadOnly));

            // Rebuilt only after IsReadOnly is known, because GetContextMenuParameters reads it.
            InvalidatePageMenu();

            // Rows are loaded before the buttons are worked out.
            await UpdateItemsAsync(false);
            UpdateFloatingButtons();
        }

        /// <summary>
        /// Hidden menu items come from the order's status and id. Each SetVisibility call gets two
        /// lambdas: one computes and assigns the flag, the other forces it to false, and the helper
        /// chooses which one runs. For example, with IsReadOnly true and nothing hidden, the first
        /// lambdas give CanAddNew and CanSend false and CanCopy and CanShowInfo true.
        /// </summary>
        private void UpdateFloatingButtons()
        {
            var hiddenItems = _purchaseOrderListItemContextMenuManager.GetHiddenItems(Context.Model.Status, Context.Model.Id);

            var visibilityHelper = new FloatingButtonsVisibilityHelper();

            visibilityHelper.SetVisibility(() => { return CanAddNew = !IsReadOnly; }, () => { return CanAddNew = false; });
            visibilityHelper.SetVisibility(() => { return CanSend = !IsReadOnly && !hiddenItems.Contains(MenuItemModelId.PurchaseOrderListItemSend); }, () => { return CanSend = false; });
            visibilityHelper.SetVisibility(() => { return CanCopy = !hiddenItems.Contains(MenuItemModelId.PurchaseOrderListItemCopy); }, () => { return CanCopy = false; });
            visibilityHelper.SetVisibility(() => { return CanShowInfo = !hiddenItems.Contains(MenuItemModelId.PurchaseOrderListItemInfo); }, () => { return CanShowInfo = false; });
        }

        protected override Task UpdateItemsImplAsync()
        {
            // The second argument is true only when Settings.LagerNr is greater than 0. The whole
            // collection is replaced rather than patched.
            var items = _purchaseOrderManager.GetPurchaseOrderItemsListItems(Context.Model.Id, Settings.LagerNr > 0);

            Items = new System.Collections.ObjectModel.ObservableCollection<PurchaseOrderListItemListTemplate>(
                from model in items
                select new PurchaseOrderListItemListTemplate(this, model, Context.Mode, Context.IsReadOnly, Context.CheckSupplierData?.ArticleList.FirstOrDefault(a => a.ArticleNumber == model.ItemNumber)));

            // Nothing runs asynchronously here, so a completed task is returned.
            return Task.FromResult(false);
        }

        protected override Task ProcessDatabaseChanges(List<DatabaseChange> changes)
        {
            // Skipped while a full reload is running, since that reload already reads the current
            // rows.
            if (!UpdatingItemsInProgress)
            {
                // Delete changes are dropped, so removals reach the list only through the delete
                // menu path. If only deletes arrived, the method returns without touching the
                // list.
                var changedItems = _purchaseOrderItemChanges.GetChanges()
                                                            .Where(m => m.ChangeType != DatabaseChangeType.Delete)
                                                            .ToList();

                if (!changedItems.Any())
                {
                    return Task.FromResult(false);
                }

                // The full line list is reread once on the calling thread. Only the UI updates are
                // marshalled to the main thread.
                var items = _purchaseOrderManager.GetPurchaseOrderItemsListItems(Context.Model.Id, Settings.LagerNr > 0);
                ThreadHelper.BeginInvokeOnMainThread(() =>
                {
                    foreach (var change in changedItems)
                    {
                        // A changed row that is missing from the reread list is skipped.
                        var model = items.FirstOrDefault(m => m.Id == change.RowId);
                        if (model != null)
                        {
                            var newItem = new PurchaseOrderListItemListTemplate(this, model, Context.Mode, Context.IsReadOnly, Context.CheckSupplierData?.ArticleList.FirstOrDefault(a => a.ArticleNumber == model.ItemNumber));

                            // Inserts are appended at the end, not at their sorted position, and
                            // the item count is bumped by hand. Every other change type replaces
                            // the existing row at the same index and refreshes its view.
                            if (change.ChangeType == DatabaseChangeType.Insert)
                            {
                                Items.Add(newItem);

                                // Increment ItemsCount property manually
                                UpdateItemsCountWithIncrement(1);
                            }
                            else
                            {
                                var oldItem = Items.FirstOrDefault(m => m.Model.Id == change.RowId);
                                if (oldItem != null)
                                {
                                    var index = Items.IndexOf(oldItem);

                                    Items[index] = newItem;
                                    ListViewItemUpdater.RefreshListViewItem(newItem);
                                }
                            }

                        }
                    }

                    // Selects the row of the last change. Example: changes [update row 5, insert
                    // row 9] replace row 5 in place, append row 9 and select row 9. If that row is
                    // not in Items, SelectedItem becomes null.
                    SelectedItem = Items.FirstOrDefault(m => m.Model.Id == changedItems.Last().RowId);
                    UpdateFloatingButtons();
                });
            }

            return Task.FromResult(false);
        }

        protected override List<SortingField> GetSortingFields()
        {
            // Built on first use and cached in SortingFieldList, so later calls return the same
            // list.
            return SortingFieldList ?? (SortingFieldList = new List<SortingField>
            {
                new SortingField(SortingFieldId.PurchaseOrderListItemList_ItemNumber, SharedStrings.PurchaseOrderListItemList_ItemNumber),
                new SortingField(SortingFieldId.PurchaseOrderListItemList_Description, SharedStrings.Description)
            });
        }

        protected override List<FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId, SortingOrder direction)
        {
            // Maps a sorting id to a property name on the row template. An unknown id yields an
            // empty list.
            var descriptors = new List<FieldDescriptor>();

            switch (sortingId)
            {
                case SortingFieldId.PurchaseOrderListItemList_ItemNumber:
                    descriptors.Add(new FieldDescriptor("SortItemNumber", direction));
                    break;

                case SortingFieldId.PurchaseOrderListItemList_Description:
                    descriptors.Add(new FieldDescriptor("SortDescription", direction));
                    break;
            }

            return descriptors;
        }

        public async Task OpenValuePicker(PurchaseOrderListItemListTemplate item)
        {
            // Accepts any double from 0 inclusive upward, starting at the row's current Antall.
            var data = new ValuePickerViewModel.NavigationData
            {
                ValuePickerConfig = new ValuePickerConfig
                {
                    Mode = ValuePickerMode.Double,
                    MinValue = 0,
                    IsMinEqualityAllowed = true,
                    MaxValue = double.MaxValue,
                    Title = SharedStrings.Common_UnitOfMeasure_EA,
                    Value = item.Model.Antall
                },
                ResultCallback = OnValueChanged
            };

            // Must be set before the popup opens, because OnValueChanged finds its row only
            // through SelectedItem.
            SelectedItem = item;
            await Dialog.ShowPopupAsync<ValuePickerViewModel, ValuePickerViewModel.NavigationData>(data, PopupStyles.AutoModal(), true);
        }

        public void OnValueChanged(ValuePickerResult result)
        {
            // A cancelled picker changes nothing.
            if (result.Successed)
            {
                // The entered value is adjusted to the supplier's purchase unit before it is
                // stored. Items is not touched here, so the row shows the new quantity only after
                // a reload or a change notification replaces it.
                var adjustedQuantity = _materialHelperManager.AdjustQuantityWithPurchaseUnit(SelectedItem.Model.ItemNumber, SelectedItem.Model.IdSupplier, result.Value);
                _purchaseOrderManager.UpdatePurchaseOrderItemListItemValue(SelectedItem.Model.Id, adjustedQuantity);
            }
        }

        private async Task AddNewCommandHandler()
        {
            // Opens material search in add-to-purchase-order mode for this order's IdOrder and
            // purchase order Id.
            await Navigation.NavigateToAsync<MaterialSearchViewModel, MaterialSearchViewModel.NavigationData>(MaterialSearchViewModel.NavigationData.AddToPurchaseOrder(Context.Model.IdOrder, 0, Context.Model.Id));
        }

        private async Task SendCommandHandler()
        {
            // The send flow starts at the general screen with both the order id and the purchase
            // order id.
            var navState = new PurchaseOrderSendNavParam
            {
                OrderId = Context.Model.IdOrder,
                PurchaseOrderId = Context.Model.Id,
            };
            await Navigation.NavigateToAsync<PurchaseOrderSendGeneralViewModel, PurchaseOrderSendNavParam>(navState);
        }

        /// <summary>
        /// When the send flow hands back a result, this screen also navigates back.
        /// </summary>
        public async Task ReactivateAsync(PurchaseOrderSendGeneralViewModel.ScreenResult result)
        {
            await Navigation.NavigateBackAsync();
        }

        public async Task ReactivateAsync(PurchaseOrderSendDeliveryViewModel.ScreenResult result)
        {
            await Navigation.NavigateBackAsync();
        }
    }
}

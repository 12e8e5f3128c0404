/*
 * Shows the items of a purchase order being received as a checkable list, lets the user set each
 * received quantity in a numeric picker, and confirms the receipt. The receive type in the
 * navigation data decides the title and whether confirming runs the caller's delegate or opens the
 * confirm-receipt screen with the checked items. Items load on initialization and reload on
 * reactivation, unless the confirm screen reports a completed receipt, in which case the screen
 * navigates back instead.
 */
using NorbeVio.Bll;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.PurchaseOrderInfo;
using NorbeVio.Content.PurchaseOrders.Helper;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Controls.Form;
using NorbeVio.Controls.Form.ValuePicker;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.LocalizedStrings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.PurchaseOrders.Reception
{
    public class PurchaseOrderReceptionMaterialListViewModel :
        ListViewModel<PurchaseOrderReceptionMaterialListItemTemplate, PurchaseOrderReceptionMaterialListViewModel.NavigationData>,
        IAcceptsResult<PurchaseOrderConfirmReceiptViewModel.ScreenResult>
    {
        [Newtonsoft.Json.JsonIgnore]
        private readonly IReceptionPurchaseOrderManager _receptionPurchaseOrderManager;
        private readonly IPurchaseOrderListItemContextMenuManager _purchaseOrderListItemContextMenuManager;
        private readonly IPurchaseOrderHelper _purchaseOrderHelper;

        /// <summary>
        /// Item whose quantity picker is open; OpenValuePicker sets it and OnValueChanged reads it,
        /// so it holds only the most recently opened item.
        /// </summary>
        private PurchaseOrderReceptionMaterialListItemTemplate _currentItemViewModel;

        private bool _canAccept;
        /// <summary>
        /// Always set to true once the floating buttons are updated; nothing in this class sets it
        /// back to false.
        /// </summary>
        public bool CanAccept
        {
            get { return _canAccept; }
            set { SetField(ref _canAccept, value); }
        }
        private bool _canShowInfo;
        /// <summary>
        /// Set false when the context menu manager lists PurchaseOrderListItemAccept as hidden for
        /// this order's status and id.
        /// </summary>
        public bool CanShowInfo
        {
            get { return _canShowInfo; }
            set { SetField(ref _canShowInfo, value); }
        }

        public ICommand AcceptCommand { get; }
        public ICommand ShowInfoCommand { get; }

        /// <summary>
        /// True for the four sync receive types (taken or added, in the office or by another PDA);
        /// those lists confirm through the caller's delegate instead of the confirm-receipt screen,
        /// and each item template is told the flag.
        /// </summary>
        private bool _isStoreMovements => Context.Model.PurchaseOrderReceiveType == PurchaseOrderReceiveType.ReceptionSyncTakenInOffice ||
            Context.Model.PurchaseOrderReceiveType == PurchaseOrderReceiveType.ReceptionSyncAddedInOffice ||
            Context.Model.PurchaseOrderReceiveType == PurchaseOrderReceiveType.ReceptionSyncTakenByOtherPda ||
            Context.Model.PurchaseOrderReceiveType == PurchaseOrderReceiveType.ReceptionSyncAddedByOtherPda;

        public PurchaseOrderReceptionMaterialListViewModel(ISharedPreferences sharedPreferences,
            MenuController menuController, ISettingsManager settingsManager,
            IReceptionPurchaseOrderManager receptionPurchaseOrderManager, IPurchaseOrderListItemContextMenuManager purchaseOrderListItemContextMenuManager, IPurchaseOrderHelper purchaseOrderHelper)
            : base(sharedPreferences, menuController, settingsManager)
        {
            _receptionPurchaseOrderManager = receptionPurchaseOrderManager;
            _purchaseOrderListItemContextMenuManager = purchaseOrderListItemContextMenuManager;
            _purchaseOrderHelper = purchaseOrderHelper;

            NavigationBarVM.CanGoBack = true;
            AcceptCommand = new CustomCommand(async () => { await ConfirmAction(); });
            // Context is read when the command runs, so it uses the order id current at that
            // moment.
            ShowInfoCommand = new CustomCommand(async () => { await _purchaseOrderHelper.ShowPurchaseOrderInfo(Context.Model.Id); });
        }

        private void UpdateTitle()
        {
            // Starts empty so that types with no title, including the wholesaler-store send type,
            // still overwrite any previous title with an empty one.
            string title = string.Empty;

            switch (Context.Model.PurchaseOrderReceiveType)
            {
                case PurchaseOrderReceiveType.NewPurchaseOrderReceipt:
                // Regular new and open receipts show the order's own name; the sync types show a
                // fixed localized label.
                case PurchaseOrderReceiveType.OpenPurchaseOrderReceipt:
                    title = Context.Model.Name;
                    break;
                case PurchaseOrderReceiveType.ReceptionSyncAddedInOffice:
                    title = SharedStrings.PurchaseOrderReceiveType_ReceptionSyncAddedInOffice;    
                    break;
                case PurchaseOrderReceiveType.ReceptionSyncTakenInOffice:
                    title = SharedStrings.PurchaseOrderReceiveType_ReceptionSyncTakenInOffice;
                    break;
                case PurchaseOrderReceiveType.ReceptionSyncAddedByOtherPda:
                    title = SharedStrings.PurchaseOrderReceiveType_ReceptionSyncAddedByOtherPda;
                    break;
                case PurchaseOrderReceiveType.ReceptionSyncTakenByOtherPda:
                    title = SharedStrings.PurchaseOrderReceiveType_ReceptionSyncTakenByOtherPda;
                    break;
                case PurchaseOrderReceiveType.WholesalerStoreSendOpenPurchaseOrderReceipt:
                default:
                    //do nothing
                    break;
            }

            NavigationBarVM.Title = title;
        }

        private async Task ConfirmAction()
        {
            // Store-movement lists never open the confirm screen; without a delegate, confirming
            // does nothing.
            if (_isStoreMovements)
            {
                if (Context.AcceptStoreAction != null)
                {
                    await Context.AcceptStoreAction();
                }
                return;
            }

            // Only checked items are passed on; for example, ten rows with three checked send a
            // list of three.
            var itemList = Items.Where(x => x.IsChecked).ToList();

            await Navigation.NavigateToAsync<PurchaseOrderConfirmReceiptViewModel, PurchaseOrderConfirmReceiptViewModel.NavigationData>(
                new PurchaseOrderConfirmReceiptViewModel.NavigationData(Context.Model.Id,
                        Context.Model.PurchaseOrderReceiveType, Context.Model.IdOrder, itemList)
                );
        }

        protected override List<SortingField> GetSortingFields()
        {
            // Built once and cached in SortingFieldList, so later calls return the same list
            // instance.
            return SortingFieldList ?? (SortingFieldList = new List<SortingField>()
            {
                new SortingField(SortingFieldId.PurchaseOrderListItemList_ItemNumber, SharedStrings.PurchaseOrderListItemList_ItemNumber),
                new SortingField(SortingFieldId.PurchaseOrderListItemList_Description, SharedStrings.Description),
            });
        }

        protected override List<Controls.FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId, SortingOrder direction)
        {
            // The names are template property names; an unrecognized sort id yields an empty list.
            var descriptors = new List<Controls.FieldDescriptor>();

            switch (sortingId)
            {
                case SortingFieldId.PurchaseOrderListItemList_ItemNumber:
                    descriptors.Add(new Controls.FieldDescriptor("ItemNumber", direction));
                    break;
                case SortingFieldId.PurchaseOrderListItemList_Description:
                    descriptors.Add(new Controls.FieldDescriptor("Description", direction));
                    break;
            }

            return descriptors;
        }

        protected override async Task OnInitializeAsync()
        {
            // Base initialization runs first; items are then loaded, and the title and floating
            // buttons are derived from Context.Model.
            await base.OnInitializeAsync();

            await UpdateItemsAsync();
            UpdateTitle();

            UpdateFloatingButtonsVisibility();
        }

        private void UpdateFloatingButtonsVisibility()
        {
            var hiddenItems = _purchaseOrderListItemContextMenuManager.GetHiddenItems(Context.Model.Status, Context.Model.Id);

            CanAccept = true;
            CanShowInfo = !hiddenItems.Contains(MenuItemModelId.PurchaseOrderListItemAccept);
        }

        protected override Task UpdateItemsImplAsync()
        {
            // PurchaseOrderId is the copy of Model.Id taken when the navigation data was built.
            var purchaseOrderId = Context.PurchaseOrderId;
            var receiveType = Context.Model.PurchaseOrderReceiveType;

            var model = _receptionPurchaseOrderManager.GetReceptionPurchaseOrderItems(purchaseOrderId, receiveType);
            // Replaces the whole collection with fresh templates built from the loaded models, so
            // the checked count is recomputed right after.
            Items = new ObservableCollection<PurchaseOrderReceptionMaterialListItemTemplate>(model.Select(ModelToTemplate));
            UpdateInfoBarForSelected();

            return Task.FromResult(false);
        }

        private PurchaseOrderReceptionMaterialListItemTemplate ModelToTemplate(PurchaseOrderItemModel model)
        {
            return new PurchaseOrderReceptionMaterialListItemTemplate(this, model, Context.Model.PurchaseOrderReceiveType, _isStoreMovements);
        }

        public void UpdateInfoBarForSelected()
        {
            // The info bar count is the number of checked items, not all items; 3 checked out of
            // 12 shows 3.
            UpdateDisplayedItemsCount(Items.Count(i => i.IsChecked));
        }

        public async Task OpenValuePicker(PurchaseOrderReceptionMaterialListItemTemplate item)
        {
            // Accepts any double from 0 inclusive upward, starting at the item's current adjusted
            // quantity.
            var nav = new ValuePickerViewModel.NavigationData()
            {
                ValuePickerConfig = new ValuePickerConfig()
                {
                    Mode = ValuePickerMode.Double,
                    MinValue = 0,
                    IsMinEqualityAllowed = true,
                    MaxValue = double.MaxValue,
                    Title = SharedStrings.Common_UnitOfMeasure_EA,
                    Value = item.AdjustedQuantity,
                },
                ResultCallback = OnValueChanged,
            };
            // Remembered before the popup opens so OnValueChanged knows which row to update.
            _currentItemViewModel = item;

            await Dialog.ShowPopupAsync<ValuePickerViewModel, ValuePickerViewModel.NavigationData>(nav, NorbeVio.Shared.PopupStyles.AutoModal());
        }

        protected override async Task OnReactivateAsync()
        {
            await UpdateItemsAsync(true);
        }

        public void OnValueChanged(ValuePickerResult result)
        {
            // A cancelled picker leaves the item untouched.
            if (result.Successed)
            {
                _currentItemViewModel.AdjustedQuantity = result.Value;
                // Zero unchecks the row and any other value checks it; for example, 2.5 sets the
                // quantity to 2.5 and checks the row.
                _currentItemViewModel.IsChecked = result.Value!=0;
                ListViewItemUpdater.RefreshListViewItem(_currentItemViewModel);
            }
        }

        protected override MenuParameters GetListItemMenuParameters(PurchaseOrderReceptionMaterialListItemTemplate itemViewModel)
        {
            return null;
        }

        protected override string ListItemNamePlural => SharedStrings.Common_Header_Article_Pl;

        protected override string ListItemNameSingular => SharedStrings.Common_Header_Article_Si;

        public async Task ReactivateAsync(PurchaseOrderConfirmReceiptViewModel.ScreenResult result)
        {
            // A null result, or one without a completed receipt, reloads the list; a completed
            // receipt leaves this screen.
            if (result != null && result.CompleteReceiption)
            {
                await Navigation.NavigateBackAsync();
            }
            else
            {
                await UpdateItemsAsync(true);
            }
        }

        /// <summary>
        /// Built by the caller that opens this list; the accept delegate may be null, which
        /// ConfirmAction tolerates.
        /// </summary>
        public class NavigationData
        {
            public int PurchaseOrderId { get; }
            public PurchaseOrderListModel Model { get; }
            public Func<Task> AcceptStoreAction { get; }

            public NavigationData(PurchaseOrderListModel model, Func<Task> acceptStoreAction)
            {
                // This dereferences model, so a null model throws a NullReferenceException here.
                PurchaseOrderId = model.Id;
                Model = model;
                AcceptStoreAction = acceptStoreAction;
            }
        }
    }
}

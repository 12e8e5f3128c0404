/*
 * Lists the materials of one order and lets the user tick rows, edit each row's quantity and add
 * the ticked rows to a purchase order. UpdateItemsImplAsync loads the order's models once into
 * _orderMaterialItemModels. SetMaterialItems then rebuilds Items from that cached list, filtered
 * by ShowPlannedMaterials, and is called again whenever that flag changes. Tapping a row, or
 * choosing its plus/minus menu entry, opens a number picker that writes back into the row's
 * ActualQuantity. AddItemHandlerAsync reads those quantities, saves them through the purchase
 * order manager and then runs the refresh callback passed in by the caller.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.MaterialSearch.Base;
using NorbeVio.Content.Shared;
using NorbeVio.Controls.Form.ValuePicker;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Converters;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.MaterialSearch.OrderMaterials
{
    internal class OrderMaterialsViewModel : MaterialSearchContentViewModelBase<OrderMaterialItemViewModel, NullContext>
    {
        /// <summary>
        /// JsonIgnore keeps the manager references out of Newtonsoft.Json serialization of this
        /// view model.
        /// </summary>
        [JsonIgnore]
        private readonly IMaterialManager _materialManager;
        [JsonIgnore]
        private readonly IPurchaseOrderManager _purchaseOrderManager;
        /// <summary>
        /// Handed to every row view model so that rows can report check changes that affect the add
        /// button.
        /// </summary>
        private readonly Action _changeAddButtonVisibilityAction;        
        private readonly int _orderId;
        private readonly int _purchaseOrderId;
        private readonly Action _refresh;

        private bool _isMaterialTypeSelectorVisible;
        public bool IsMaterialTypeSelectorVisible
        {
            get { return _isMaterialTypeSelectorVisible; }
            set { SetField(ref _isMaterialTypeSelectorVisible, value); }
        }

        /// <summary>
        /// Cached result of the last load, which SetMaterialItems filters without asking the
        /// manager again.
        /// </summary>
        private List<OrderMaterialItemModel> _orderMaterialItemModels;

        public OrderMaterialsViewModel(
            ISharedPreferences sharedPreferences,
            MenuController menuController,
            ISettingsManager settingsManager,
            IMaterialManager materialManager,
            IFavoriteManager favoriteManager,
            IMaterialHelperManager materialHelperManager,
            IPurchaseOrderManager purchaseOrderManager,
            int orderId,
            int purchaseOrderId,
            Action changeAddButtonVisibilityAction,
            Action refresh)
        : base(sharedPreferences, menuController, settingsManager, materialManager, favoriteManager, materialHelperManager)
        {
            _materialManager = materialManager;
            _purchaseOrderManager = purchaseOrderManager;
            _orderId = orderId;
            _purchaseOrderId = purchaseOrderId;
            _changeAddButtonVisibilityAction = changeAddButtonVisibilityAction;
            // Sorting info is hidden on the info bar for this list.
            ListInfoBarViewModel.ShowSortingInfo = false;
            _refresh = refresh;
        }

        protected override Task UpdateItemsImplAsync()
        {
            _orderMaterialItemModels = _materialManager.GetOrderMaterials(_orderId);

            // An empty result leaves Items, the selector and the flag exactly as they were after
            // the previous load.
            if (_orderMaterialItemModels.Any())
            {
                // The planned/actual selector is offered only when at least one material has a
                // planned quantity.
                IsMaterialTypeSelectorVisible = _orderMaterialItemModels.Any(model => model.PlannedQuantity > 0);

                ShowPlannedMaterials = IsMaterialTypeSelectorVisible;

                // The ShowPlannedMaterials setter rebuilds only when the value changes, so this
                // call makes sure freshly loaded models are shown even when the flag stays the
                // same.
                SetMaterialItems();
            }

            return Task.FromResult(true);   
        }

        private void SetMaterialItems()
        {
            // In planned mode a model is kept when PlannedQuantity > 0, otherwise when Quantity >
            // 0. A model with both at 0 never appears.
            var items =
                _orderMaterialItemModels.Where(model => ShowPlannedMaterials ? model.PlannedQuantity > 0 : model.Quantity > 0)
                    .Select(model => new OrderMaterialItemViewModel(model, this, _changeAddButtonVisibilityAction));

            // The rows are new view models each time, so switching the filter resets ticks and
            // edited quantities to the values from the constructor.
            Items = new ObservableCollection<OrderMaterialItemViewModel>(items);
            ListInfoBarViewModel.TotalItemsCount = Items.Count;
        }

        private bool _showPlannedMaterials;
        public bool ShowPlannedMaterials
        {
            get { return _showPlannedMaterials; }
            set
            {
                if (SetField(ref _showPlannedMaterials, value))
                {
                    SetMaterialItems();
                }
            }
        }

        protected override string ListItemNamePlural
        {
            get { return SharedStrings.Common_Header_Article_Pl; }
        }

        protected override string ListItemNameSingular
        {
            get { return SharedStrings.Common_Header_Article_Si; }
        }

        protected override async Task ProcessItemTappedAsync(OrderMaterialItemViewModel model)
        {
            // The base tap handling runs first, then the quantity picker opens.
            await base.ProcessItemTappedAsync(model);
            await OpenAmountPicker(model);
        }

        private async Task OpenAmountPicker(OrderMaterialItemViewModel model)
        {
            // The picker accepts any number from 0 upward and starts at the row's current
            // ActualQuantity.
            var data = new ValuePickerViewModel.NavigationData
            {
                ValuePickerConfig = new ValuePickerConfig
                {
                    Mode = ValuePickerMode.Number,
                    MinValue = 0,
                    MaxValue = double.MaxValue,
                    Title = SharedStrings.Common_UnitOfMeasure_EA,
                    Value = model.ActualQuantity
                },
                ResultCallback = async result =>
                {
                    await OnOpenAmountPicker(model, result);
                }
            };
            await Dialog.ShowPopupAsync<ValuePickerViewModel, ValuePickerViewModel.NavigationData>(
                    data, PopupStyles.AutoModal(), true);
        }

        public override async Task AddItemHandlerAsync()
        {
            // Only ticked rows are sent, and with none ticked the method returns before any dialog
            // appears.
            var selectedItems = Items.Where(model => model.IsChecked).ToList();

            if (!selectedItems.Any())
            {
                return;
            }

            // The Yes/No answer only sets createSupplierOrder. Either answer still saves the
            // items.
            var createSupplierOrder = await Dialog.ShowMessage(SharedStrings.MaterialSearch_AddFromOrderQuestion,
                    string.Empty,
                    SharedStrings.Yes,
                    SharedStrings.No);

            // Reference and supplier ids are passed as 0, and each line's supplier comes from its
            // own row instead.
            var creationModel = new MaterialsCreationModel(
                orderId: _orderId,
                refernceId: 0,
                purchaseOrderId: _purchaseOrderId,
                supplierId: 0,
                createSupplierOrder: createSupplierOrder,
                materialAdditionalInfoItems: selectedItems.Select(model => new MaterialAdditionalInfoItem
                {
                    ArticleNumber = model.ArticleNumber,
                    SupplierId = model.FrSupplier,
                    Quantity = model.ActualQuantity,
                    ArticleNumber2 = model.Inner.Entity.VareNummer2,
                    Unit = model.Inner.Entity.Enhet,
                    Price = model.Inner.Entity.Pris,
                    CostPrice = model.Inner.Entity.KostPris,
                    Description = model.Description,
                    VATRate = model.Inner.Entity.MVASats,
                    PurchaseOrderUnit = model.Inner.Entity.BestillingsEnhet,
                    ItemGroup = model.Inner.Entity.CategoryName,
                    URL = model.Inner.Entity.URL
                }).ToList());

            // The items are saved before the toast is shown and the list is refreshed.
            _purchaseOrderManager.SavePurchaseOrderItems(creationModel);

            await Dialog.ShowToast(SharedStrings.MaterialSearch_AddedToPurchaseOrderMessage);

            // The refresh callback is optional and is skipped when null.
            _refresh?.Invoke();
        }

        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, OrderMaterialItemViewModel model)
        {
            // The plus/minus entry opens the picker, and every other menu entry goes to the base
            // handler.
            if (menuItem.MenuId == MenuItemModelId.MaterialSearchListPlusMinus)
            {
                await OpenAmountPicker(model);
            }
            else
            {
                await base.ProcessListItemMenuAsync(menuItem, model);
            }
        }

        #region Core functions
        protected Task OnOpenAmountPicker(OrderMaterialItemViewModel model, ValuePickerResult result)
        {
            // A cancelled picker leaves the row's quantity unchanged.
            if (result.Successed)
            {
                model.ActualQuantity = (double)result.Value;
            }

            return Task.FromResult(false);
        }
        #endregion
    }
}

/*
 * Drives the details step of the delivery note wizard. OnInitializeAsync takes the delivery note
 * from the shared wizard context and runs the initializers in a fixed order: type, order picker,
 * reference, need list, supplier, groupings and item list. Setting SelectedType re-runs order
 * picker visibility, form validation and need list setup, so a type change refreshes those parts
 * of the form. Picking an order, either from the note's order number or from the order list popup,
 * goes through SetupOrder, which rebuilds groupings and revalidates. SaveDataToContext copies the
 * user's choices back to the wizard context once loading has finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Services.SupplierRemote;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.OrderList;
using NorbeVio.Controls;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Wizards.DeliveryNoteWizard.Steps
{
    /// <summary>
    /// Delivery note wizard second step VM. Handles all the data needed for front end and for updating wizard context.
    /// </summary>
    public class DeliveryNoteWizardDetailsStepViewModel : WizardStepViewModel<DeliveryNoteWizardController>
    {
        private readonly IDeliveryNoteManager _deliveryNoteManager;
        private readonly ISettingsManager _settingsManager;
        private readonly IOrderManager _orderManager;
        private readonly IMaterialManager _materialManager;
        private readonly ITerminologyManager _terminologyManager;
        private readonly ISharedPreferences _sharedPreferences;
        private readonly SupplierClientFactory _supplierClientFactory;

        private List<DeliveryNoteTypeRadioButtonModel> _typeItems;
        private bool _typeItemsPickerVisible;
        private DeliveryNoteTypeRadioButtonModel _selectedType;
        private bool _isOrderPickerEnabled;
        private bool _isOrderPickerVisible;
        /// <summary>
        /// Starts as the localized "select order" prompt and is replaced by the formatted order and
        /// customer text once SetupOrder runs.
        /// </summary>
        private string _selectedOrderName = LocalizedStrings.SharedStrings.OrderList_SelectOrder;
        private OrderModel _selectedOrder;
        private string _referenceText;
        private DeliveryNoteModel _deliveryNoteModel;
        private bool _createNeedList;
        private bool _createNeedListVisible;
        private string _needListName;
        private SupplierItemModel _selectedSupplier;
        private List<SupplierItemModel> _supplierItems;
        /// <summary>
        /// Starts unlocked, and InitializeSupplier locks it only when the supplier comes from
        /// settings or from the note's wholesaler.
        /// </summary>
        private bool _supplierEnabled = true;
        private bool _areGroupingsVisisble;
        private GroupingsEditorPropertyModel _groupingsBindableModel;
        private bool _isGroupingValid;
        private List<DeliveryNoteItem> _items;

        public DeliveryNoteWizardDetailsStepViewModel(IDeliveryNoteManager deliveryNoteManager, ISettingsManager settingsManager, IOrderManager orderManager, IMaterialManager materialManager,
            ITerminologyManager terminologyManager,
            SupplierClientFactory supplierClientFactory,
            ISharedPreferences sharedPreferences)
        {
            _deliveryNoteManager = deliveryNoteManager;
            _settingsManager = settingsManager;
            _orderManager = orderManager;
            _materialManager = materialManager;
            _terminologyManager = terminologyManager;
            _supplierClientFactory = supplierClientFactory;
            _sharedPreferences = sharedPreferences;

            SelectOrderCommand = new CustomCommand(SelectOrderCommandHandler);

            // Sorting info is hidden, and the item counts are filled in later by
            // InitializeItemList.
            ListInfoBarViewModel = new ListInfoBarViewModel
                                   {
                                       ItemNamePlural = LocalizedStrings.SharedStrings.ArticleList_ListItemName_Pl,
                                       ItemNameSingular = LocalizedStrings.SharedStrings.ArticleList_ListItemName_Si,
                                       ShowSortingInfo = false,
                                   };
        }

        /// <summary>
        /// Set at the end of OnInitializeAsync, and SaveDataToContext writes nothing until it is
        /// true.
        /// </summary>
        public bool IsDataLoaded { get; set; }

        public List<DeliveryNoteTypeRadioButtonModel> TypeItems
        {
            get => _typeItems;
            set => SetField(ref _typeItems, value);
        }

        public bool TypeItemsPickerVisible
        {
            get => _typeItemsPickerVisible;
            set => SetField(ref _typeItemsPickerVisible, value);
        }

        public DeliveryNoteTypeRadioButtonModel SelectedType
        {
            get => _selectedType;
            set
            {
                // The setter reads _deliveryNoteModel, so OnInitializeAsync must assign that field
                // before InitializeTypeItems first sets the type. The need list is rebuilt on
                // every type change, so CreateNeedList is reset to its default each time.
                if (SetField(ref _selectedType, value))
                {
                    IsOrderPickerVisible = _selectedType.Tag == DeliveryNoteType.Order || _deliveryNoteModel.HasOrderNumber;
                    ValidateForm();
                    InitializeNeedList(_deliveryNoteModel);
                }
            }
        }

        private void ValidateForm()
        {
            // Types other than Order are always valid, and the Order type needs
            // IsValidOrderSelected. For example, Order type with no order picked gives IsValid
            // false, while OwnStore with no order gives true.
            IsValid = _selectedType.Tag != DeliveryNoteType.Order || IsValidOrderSelected;
        }

        public ICommand SelectOrderCommand { get; set; }


        public string SelectedOrderName
        {
            get => _selectedOrderName;
            set => SetField(ref _selectedOrderName, value);
        }

        /// <summary>
        /// Computed on each read and has no backing field, so SetupOrder raises its change
        /// notification by hand.
        /// </summary>
        public bool IsValidOrderSelected
        {
            get
            {
                if (_selectedOrder != null)
                {
                    // An order without a BackofficeId that is in one of the listed states counts
                    // as valid only when it is not free. For example, a Draft order with an empty
                    // BackofficeId and IsFree true gives false. Any order that has a BackofficeId
                    // or is in another state gives true, and no order gives false.
                    if (string.IsNullOrEmpty(_selectedOrder.BackofficeId) && (_selectedOrder.State == OrderStatus.Incomplete
                                                                              || _selectedOrder.State == OrderStatus.Draft
                                                                              || _selectedOrder.State == OrderStatus.DraftApproved
                                                                              || _selectedOrder.State == OrderStatus.ClosedWithoutInvoice
                                                                              || _selectedOrder.State == OrderStatus.ClosedWithWarning
                                                                              || _selectedOrder.State == OrderStatus.UnforecastedWork))
                    {
                        return !_selectedOrder.IsFree;
                    }

                    return true;
                }

                return false;
            }
        }

        public bool IsOrderPickerEnabled
        {
            get => _isOrderPickerEnabled;
            set => SetField(ref _isOrderPickerEnabled, value);
        }

        public bool IsOrderPickerVisible
        {
            get => _isOrderPickerVisible;
            set => SetField(ref _isOrderPickerVisible, value);
        }

        public string ReferenceText
        {
            get => _referenceText;
            set => SetField(ref _referenceText, value);
        }

        public bool CreateNeedList
        {
            get => _createNeedList;
            set => SetField(ref _createNeedList, value);
        }

        public bool CreateNeedListVisible
        {
            get => _createNeedListVisible;
            set => SetField(ref _createNeedListVisible, value);
        }

        public string NeedListName
        {
            get => _needListName;
            set => SetField(ref _needListName, value);
        }

        public SupplierItemModel SelectedSupplier
        {
            get => _selectedSupplier;
            set => SetField(ref _selectedSupplier, value);
        }

        public List<SupplierItemModel> SupplierItems
        {
            get => _supplierItems;
            set => SetField(ref _supplierItems, value);
        }

        public bool SupplierEnabled
        {
            get => _supplierEnabled;
            set => SetField(ref _supplierEnabled, value);
        }

        public bool AreGroupingsVisisble
        {
            get => _areGroupingsVisisble;
            set => SetField(ref _areGroupingsVisisble, value);
        }

        public GroupingsEditorPropertyModel GroupingsBindableModel
        {
            get => _groupingsBindableModel;
            set => SetField(ref _groupingsBindableModel, value);
        }

        public bool IsGroupingValid
        {
            get => _isGroupingValid;
            set => SetField(ref _isGroupingValid, value);
        }

        public List<DeliveryNoteItem> Items
        {
            get => _items;
            set => SetField(ref _items, value);
        }

        public IListInfoBarViewModel ListInfoBarViewModel { get; set; }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            // This must come before the initializers, because each of them and the SelectedType
            // setter read the note model.
            _deliveryNoteModel = Context.WizardContext.SelectedDeliveryNote;

            InitializeTypeItems(_deliveryNoteModel);
            // Runs before InitializeGroupings so that a note with an order number already has
            // _selectedOrder set when the groupings are built.
            InitializeOrderPicker(_deliveryNoteModel);
            InitializeReference(_deliveryNoteModel);
            InitializeNeedList(_deliveryNoteModel);
            InitializeSupplier(_deliveryNoteModel);
            InitializeGroupings(_deliveryNoteModel);
            InitializeItemList(_deliveryNoteModel);

            IsDataLoaded = true;
        }

        private void InitializeItemList(DeliveryNoteModel deliveryNoteModel)
        {
            Items = deliveryNoteModel.Items;

            // Displayed and total counts are equal because the step shows the note's items without
            // filtering.
            ListInfoBarViewModel.DisplayedItemsCount = Items.Count;
            ListInfoBarViewModel.TotalItemsCount = Items.Count;
        }

        private void InitializeGroupings(DeliveryNoteModel deliveryNoteModel)
        {
            // Uses the same visibility rule as the order picker in the SelectedType setter, Order
            // type or an existing order number, but it is set only here and is not updated when
            // the type changes.
            var isGroupingsVisible = SelectedType.Tag == DeliveryNoteType.Order || deliveryNoteModel.HasOrderNumber;
            AreGroupingsVisisble = isGroupingsVisible;

            var builder = new GroupingsSettingsBuilder(_settingsManager, false, _terminologyManager, _sharedPreferences);
            var model = new GroupingsEditorPropertyModel
                        {
                            GroupingsSettings = builder.BuildGroupingsSetting(_selectedOrder, true, null),
                            Level1Value = string.Empty,
                            Level2Value = string.Empty,
                            Level3Value = string.Empty
                        };
            model.GroupingsSettings.ForceDisableGroupings = !IsValidOrderSelected;

            GroupingsBindableModel = model;
        }

        private void InitializeNeedList(DeliveryNoteModel deliveryNoteModel)
        {
            // Own store applies when the type is OwnStore or the note already carries a store
            // number, whatever type is selected.
            var own = SelectedType.Tag == DeliveryNoteType.OwnStore || deliveryNoteModel.HasStoreNumber;
            var mainStore = SelectedType.Tag == DeliveryNoteType.MainStore;
            var settings = _settingsManager.GetSettings();

            // With no store number in settings (LagerNr of 0) and no order-purchasing right, the
            // need list is shown and checked by default whatever the type. Otherwise it is shown
            // only for own or main store and starts unchecked.
            var isSupplierHasEmptyStoreNumber = settings.LagerNr == 0 && !settings.RettigheterFlags.HPCBestillingOrdre;
            CreateNeedListVisible = (own || mainStore) || isSupplierHasEmptyStoreNumber;
            CreateNeedList = isSupplierHasEmptyStoreNumber;

            // The generated name depends on whether the main store type is selected, so it changes
            // when the type changes.
            NeedListName = _deliveryNoteManager.GenerateNeedListName(mainStore);
        }

        private void InitializeReference(DeliveryNoteModel deliveryNoteModel)
        {
            string reference;
            // Joins the seller order number and the wholesaler reference. For example, "123" and
            // "ABC" give "123 - ABC", and if only one of them is set, only that one is used. If
            // the seller order number is empty, the wholesaler reference is used as it is, even
            // when it is also empty or null.
            if (string.IsNullOrEmpty(deliveryNoteModel.SellerOrderNumber))
            {
                reference = deliveryNoteModel.WholesalerReference;
            }
            else if (string.IsNullOrEmpty(deliveryNoteModel.WholesalerReference))
            {
                reference = deliveryNoteModel.SellerOrderNumber;
            }
            else
            {
                reference = deliveryNoteModel.SellerOrderNumber + " - " + deliveryNoteModel.WholesalerReference;
            }

            ReferenceText = reference;
        }

        private void InitializeOrderPicker(DeliveryNoteModel deliveryNoteModel)
        {
            // A note that already has an order number keeps that order, so the picker is locked.
            IsOrderPickerEnabled = !deliveryNoteModel.HasOrderNumber;

            if (!string.IsNullOrEmpty(deliveryNoteModel.OrderNumber))
            {
                // The order is looked up by its number rather than by its id, and SetupOrder then
                // sets the display name, groupings and validity.
                var order = _orderManager.GetOrderModelByOrderNumber(deliveryNoteModel.OrderNumber);
                SetupOrder(order);
            }
        }

        private void InitializeSupplier(DeliveryNoteModel deliveryNoteModel)
        {
            SupplierItems = _materialManager.GetSuppliersForPicker();
            // The order is checked first. When the note is tied to an order and the preferred
            // supplier setting is on, the settings supplier (ForetrukketGrossist) is chosen and
            // locked. If no picker item matches, SelectedSupplier becomes null.
            if ((SelectedType.Tag == DeliveryNoteType.Order || deliveryNoteModel.HasOrderNumber) && _settingsManager.GetSettings().UsePreferredSupplier)
            {
                SelectedSupplier = SupplierItems.FirstOrDefault(model => model.Id == _settingsManager.GetSettings().ForetrukketGrossist);
                SupplierEnabled = false;

                return;
            }

            // Second choice: the picker item whose organisation number matches the note's
            // wholesaler id, which is also locked.
            var supplierItem = SupplierItems.FirstOrDefault(model => model.OrgNumber == deliveryNoteModel.WholesalerId);
            if (supplierItem != null)
            {
                SelectedSupplier = supplierItem;
                SupplierEnabled = false;

                return;
            }

            // Fallback: the supplier of the connection chosen earlier in the wizard, left
            // editable. SelectedSupplier is null when no picker item has that id.
            supplierItem = SupplierItems.FirstOrDefault(model => model.Id == Context.WizardContext.SelectedConnectionSupplier.Id);

            SelectedSupplier = supplierItem;
        }

        private void InitializeTypeItems(DeliveryNoteModel deliveryNoteModel)
        {
            // Each type is offered only when settings allow it: own store needs a store number
            // above zero, main store needs the company-store right, and order needs the
            // order-purchasing right.
            var types = new List<DeliveryNoteTypeRadioButtonModel>();

            if (_settingsManager.GetSettings().LagerNr > 0)
            {
                var ownStoreTypeModel = new DeliveryNoteTypeRadioButtonModel(LocalizedStrings.SharedStrings.DeliveryNoteWizardDetails_OwnStore)
                                        {
                                            Icon = Graphics.Forms.OwnStore,
                                            Tag = DeliveryNoteType.OwnStore,
                                        };
                types.Add(ownStoreTypeModel);

                // A later match overwrites an earlier one, so when the note has an order number
                // and the order type is enabled, Order wins over a store type. Each assignment
                // that changes the value runs the SelectedType setter again.
                if (deliveryNoteModel.DeliveryNoteType == DeliveryNoteType.OwnStore)
                {
                    SelectedType = ownStoreTypeModel;
                }
            }

            if (_settingsManager.GetSettings().RettigheterFlags.PurchaseToCompanyStore)
            {
                var mainStoreType = new DeliveryNoteTypeRadioButtonModel(LocalizedStrings.SharedStrings.DeliveryNoteWizardDetails_DepartmentStore)
                                    {
                                        Icon = Graphics.ListItem.PurchaseOrderListItemMainStore,
                                        Tag = DeliveryNoteType.MainStore
                                    };
                types.Add(mainStoreType);

                if (deliveryNoteModel.DeliveryNoteType == DeliveryNoteType.MainStore)
                {
                    SelectedType = mainStoreType;
                }
            }

            if (_settingsManager.GetSettings().RettigheterFlags.HPCBestillingOrdre)
            {
                var orderType = new DeliveryNoteTypeRadioButtonModel(LocalizedStrings.SharedStrings.Common_Order)
                                {
                                    Icon = Graphics.Forms.Order,
                                    Tag = DeliveryNoteType.Order
                                };
                types.Add(orderType);

                // Order is picked by the note having an order number, not by its DeliveryNoteType
                // value.
                if (deliveryNoteModel.HasOrderNumber)
                {
                    SelectedType = orderType;
                }
            }

            // If nothing matched, the first enabled type is used. types.First() needs settings to
            // enable at least one type.
            if (SelectedType == null)
            {
                SelectedType = types.First();
            }

            TypeItems = types;
            // The type can be changed only when the note has neither an order nor a store number
            // and more than one type is enabled.
            TypeItemsPickerVisible = !deliveryNoteModel.HasOrderNumber && !deliveryNoteModel.HasStoreNumber && types.Count > 1;
        }
        private async Task SelectOrderCommandHandler()
        {
            // Opens the order list as a full modal picker that calls LoadOrder with the chosen
            // order id.
            var setup = OrderListViewModel.NavigationData.PickerMode(LoadOrder, false, false);
            await Dialog.ShowPopupAsync<OrderListViewModel, OrderListViewModel.NavigationData>(setup, PopupStyles.FullModal(), true);
        }

        private Task LoadOrder(int orderId)
        {
            // The order is loaded by id here, while the init path loads it by order number.
            var orderModel = _orderManager.GetOrderModel(orderId);

            SetupOrder(orderModel);

            // Finishes synchronously and passes false back to the picker callback.
            return Task.FromResult(false);
        }

        private void SetupOrder(OrderModel orderModel)
        {
            // Stored before InitializeGroupings, which builds its settings from _selectedOrder and
            // its enable state from IsValidOrderSelected.
            _selectedOrder = orderModel;

            SelectedOrderName = TextFormatters.OrderCustomerFormatting(orderModel.OrderNumber, orderModel.Id, orderModel.CustomerName);

            InitializeGroupings(_deliveryNoteModel);

            OnPropertyChanged(nameof(IsValidOrderSelected));

            // Run last, so IsValid reflects the new order under the current type.
            ValidateForm();
        }

        public override void SaveDataToContext()
        {
            // The guard stops a save before initialization from overwriting the context with empty
            // values or reading a null _selectedType.
            if (IsDataLoaded)
            {
                Context.WizardContext.Model = _deliveryNoteModel;

                // With no order chosen, SelectedOrderId keeps whatever value the context already
                // had.
                if (_selectedOrder != null)
                {
                    Context.WizardContext.SelectedOrderId = _selectedOrder.Id;
                }

                Context.WizardContext.SelectedSupplier = _selectedSupplier;

                // When the need list is unchecked, an empty name is stored, while the
                // CreateNeedList flag is also saved below.
                Context.WizardContext.NeedListName = _createNeedList ? NeedListName : string.Empty;

                Context.WizardContext.Reference = _referenceText;

                Context.WizardContext.DeliveryNoteType = _selectedType.Tag;

                if (_groupingsBindableModel != null)
                {
                    Context.WizardContext.Grouping1 = _groupingsBindableModel.Level1Value;
                    Context.WizardContext.Grouping2 = _groupingsBindableModel.Level2Value;
                    Context.WizardContext.Grouping3 = _groupingsBindableModel.Level3Value;
                }

                Context.WizardContext.CreateNeedList = CreateNeedList;
            }
        }
    }
}

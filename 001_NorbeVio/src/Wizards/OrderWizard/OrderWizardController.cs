/*
 * Runs the order and quote creation wizard. A launch method builds a fresh OrderWizardContext,
 * either copied from an existing order or seeded from predefined ids. OnUpdateCurrentFlow then
 * picks the step list, and the first step opens with this controller as its parameter, so the
 * steps share WizardContext. OnSave picks SaveOrder or SaveQuote by mode; each maps the context
 * onto a model, stores it through the managers, records the last used categories in preferences
 * and returns to the order or quote list. A launch method must run before saving, because both
 * save paths read WizardContext.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.OrderList;
using NorbeVio.Content.QuoteList;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Wizards.OrderWizard.Steps;

namespace NorbeVio.Wizards.OrderWizard
{
    /// <summary>
    /// Holds a single wizard run; each launch replaces WizardContext, so any unsaved state from an
    /// earlier run is dropped.
    /// </summary>
    public class OrderWizardController : WizardControllerBase
    {
        public OrderWizardContext WizardContext { get; set; }

        private readonly IOrderManager _orderManager;
        private readonly IChecklistManager _checklistManager;
        private readonly ISettingsManager _settingsManager;
        private readonly ICategoryManager _categoryManager;
        private readonly ICustomerManager _customerManager;
        private readonly IInstallationManager _installationManager;
        private readonly ISharedPreferences _preferences;
        private readonly IQuoteOrderManager _quoteOrderManager;

        public OrderWizardController(
            INavigationService navigationService,
            IOrderManager orderManager,
            IChecklistManager checklistManager,
            ISettingsManager settingsManager,
            ICategoryManager categoryManager,
            ICustomerManager customerManager,
            IInstallationManager installationManager,
            ISharedPreferences preferences,
            IQuoteOrderManager quoteOrderManager,
            ContentViewModel wizardOwner) : base(navigationService, wizardOwner)
        {
            _orderManager = orderManager;

            _settingsManager = settingsManager;
            _categoryManager = categoryManager;
            _customerManager = customerManager;
            _installationManager = installationManager;
            _preferences = preferences;
            _quoteOrderManager = quoteOrderManager;
            _checklistManager = checklistManager;
        }

        /// <summary>
        /// Starts an order-mode run and opens its first step. In copy mode the customer, order
        /// type, linked installations, several defaults and both addresses come from the base
        /// order. Otherwise only the backoffice id, order type, customer, address and installation
        /// given in the parameters are applied, and the customer, address and equipment stay null
        /// unless predefined.
        /// </summary>
        public async Task RunWizardNewOrderFlow(OrderWizardLauncherParameters parameters)
        {
            WizardContext = new OrderWizardContext
            {
                Mode = OrderWizardMode.Order
            };
            WizardContext.Order = new OrderModel();
            // The start is today at the current whole hour, e.g. a launch at 14:37 gives 14:00
            // today; the finish date comes from DateHelper.
            WizardContext.Order.StartDate = DateTime.Now.Date.AddHours(DateTime.Now.Hour);
            WizardContext.Order.FinishDate = DateHelper.GetInitialOrderFinishDate();

            if (parameters.IsCopyMode)
            {
                var baseOrder = _orderManager.GetOrderModel(parameters.BaseOrderId);

                var order = WizardContext.Order;

                // Asks for the customer with installation 0 and the base order id as the third
                // argument, whereas the non-copy path passes the installation id and 0.
                var customer = _customerManager.GetCustomer(baseOrder.CustomerId, 0, parameters.BaseOrderId);
                WizardContext.Customer = customer;

                WizardContext.SelectedOrderType = baseOrder.Type;

                // An InstallationID of 0 means no linked installation, and SelectedEquipments then
                // stays null.
                if (baseOrder.InstallationID != 0)
                {
                    WizardContext.SelectedEquipments = _installationManager
                        .GetInstallationLinkedToOrder(parameters.BaseOrderId, 0)
                        .Select(item => item.Id).ToList();
                }

                //Default Values
                order.ContractId = baseOrder.ContractId;
                order.CustomerReference = baseOrder.CustomerReference;
                order.Requisition = baseOrder.Requisition;
                order.MainOrder = baseOrder.MainOrder;
                order.OfficialInChargeId = baseOrder.OfficialInChargeId;
                order.OrderCategory = baseOrder.OrderCategory;
                order.Extra1Category = baseOrder.Extra1Category;
                order.Extra2Category = baseOrder.Extra2Category;
                // Inverted on purpose: a base order hidden from the calendar makes the copy start
                // excluded from planning.
                WizardContext.ExcludeFromPlanning = !baseOrder.ShowInCalendar;

                //Copy Properties
                WizardContext.IsCopyOrder = parameters.IsCopyMode;
                // BackofficeId is not set in copy mode, so SaveOrder stores a null order number
                // and saves the copy as PendingApproval.
                WizardContext.BaseOrder = baseOrder;

                //Destination Address
                WizardContext.SelectedContact = new ContactModel
                {
                    Name = baseOrder.ContactName,
                    Telephone = baseOrder.ContactPhone,
                    Mobile = baseOrder.ContactMobile,
                    Email = baseOrder.ContactEmail
                };
                // The contact and both addresses are rebuilt as new models from the base order's
                // flat fields instead of being looked up among the customer's records, so no Id is
                // assigned and Country carries only its Alpha2 value.
                WizardContext.SelectedAddress = new AddressModel
                {
                    Name = baseOrder.AddressName,
                    Address = baseOrder.Address,
                    Street = baseOrder.Street,
                    Address2 = baseOrder.Address2,
                    Address3 = baseOrder.Address3,
                    Address4 = baseOrder.Address4,
                    Postcode = baseOrder.PostalCode,
                    Town = baseOrder.Town,
                    Country = new Country() { Alpha2 = baseOrder.Country },
                    Latitude = baseOrder.Latitude,
                    Longitude = baseOrder.Longitude
                };

                //Construction Site Address
                WizardContext.WorkLocation = new AddressModel
                {
                    Name = baseOrder.WorkLocationName,
                    Address = baseOrder.WorkLocationAddress,
                    Street = baseOrder.WorkLocationStreet,
                    Address2 = baseOrder.WorkLocationAddress2,
                    Address3 = baseOrder.WorkLocationAddress3,
                    Address4 = baseOrder.WorkLocationAddress4,
                    Postcode = baseOrder.WorkLocationPostalCode,
                    Town = baseOrder.WorkLocationTown,
                    Country = new Country() { Alpha2 = baseOrder.WorkLocationCountry},
                    Latitude = baseOrder.WorkLocationLatitude,
                    Longitude = baseOrder.WorkLocationLongitude
                };
            }
            else
            {
                // The backoffice id is only taken outside copy mode; SaveOrder turns it into the
                // order number.
                WizardContext.BackofficeId = parameters.BackofficeId;

                WizardContext.SelectedOrderType = parameters.PredefinedOrderType;

                if (parameters.PredefinedCustomerId.HasValue)
                {

                    // A missing installation id is passed as 0, and no order id is given.
                    var customer = _customerManager.GetCustomer(
                        parameters.PredefinedCustomerId.Value,
                        parameters.PredefinedInstallationId.HasValue ? parameters.PredefinedInstallationId.Value : 0,
                        0);

                    WizardContext.Customer = customer;
                    if (parameters.PredefinedAddressId.HasValue)
                    {
                        // SelectedAddress stays null when no customer address has the predefined
                        // id.
                        WizardContext.SelectedAddress = customer.Addresses.FirstOrDefault(item => item.Id == parameters.PredefinedAddressId);
                    }
                    else if (customer.Addresses != null && customer.Addresses.Count > 0)
                    {
                        //Select addresses with relevant installation - not relevant yet
                        if (parameters.PredefinedInstallationId.HasValue)
                        {
                            // With a predefined installation but no predefined address, the
                            // customer's first address is chosen; with neither, no address is
                            // preselected.
                            WizardContext.SelectedAddress = customer.Addresses[0];
                        }
                    }
                }

                // The installation is preselected even when no customer was predefined.
                if (parameters.PredefinedInstallationId.HasValue)
                {
                    WizardContext.SelectedEquipments = new System.Collections.Generic.List<int>() { parameters.PredefinedInstallationId.Value };
                }

            }

            // The flow must be built after WizardContext is set, since OnUpdateCurrentFlow reads
            // its Order and Mode. It must also be built before navigating, since the first step is
            // taken from CurrentFlow.
            OnUpdateCurrentFlow();

            await NavigateToStep(CurrentFlow.First());
        }


        /// <summary>
        /// Starts a quote-mode run. Unlike the order flow, it has no copy mode and sets no start
        /// date, finish date or backoffice id. It fetches the customer without an installation or
        /// order id and never falls back to the customer's first address. It also creates the
        /// QuoteInfo model that SaveQuote later passes to UpdateInfo.
        /// </summary>
        public async Task RunWizardNewQuoteFlow(OrderWizardLauncherParameters parameters)
        {
            WizardContext = new OrderWizardContext
            {
                Mode = OrderWizardMode.Quote,
                Order = new OrderModel(),
                QuoteInfo = new QuoteInfoModel()
            };
            WizardContext.SelectedOrderType = parameters.PredefinedOrderType;

            if (parameters.PredefinedCustomerId.HasValue)
            {
                var customer = _customerManager.GetCustomer(
                    parameters.PredefinedCustomerId.Value,
                    0,
                    0
                );
                WizardContext.Customer = customer;
                if (parameters.PredefinedAddressId.HasValue)
                {
                    WizardContext.SelectedAddress = customer.Addresses.FirstOrDefault(item => item.Id == parameters.PredefinedAddressId);
                }
            }

            if (parameters.PredefinedInstallationId.HasValue)
            {
                WizardContext.SelectedEquipments = new System.Collections.Generic.List<int>() { parameters.PredefinedInstallationId.Value };
            }


            OnUpdateCurrentFlow();

            await NavigateToStep(CurrentFlow.First());
        }

        /// <summary>
        /// Maps each step type to a typed navigation call and passes this controller, which gives
        /// the step access to the shared WizardContext. A type not listed here leads to no
        /// navigation at all.
        /// </summary>
        protected override async Task OnNavigateToStep(Type stepType)
        {
            if (stepType == typeof(OrderWizardCustomerStepViewModel))
                await NavigationService.NavigateToAsync<OrderWizardCustomerStepViewModel, OrderWizardController>(this);
            else if (stepType == typeof(OrderWizardDefectDescriptionStepViewModel))
                await NavigationService.NavigateToAsync<OrderWizardDefectDescriptionStepViewModel, OrderWizardController>(this);
            else if (stepType == typeof(OrderWizardGeneralStepViewModel))
                await NavigationService.NavigateToAsync<OrderWizardGeneralStepViewModel, OrderWizardController>(this);
            else if (stepType == typeof(OrderWizardParticipantsStepViewModel))
                await NavigationService.NavigateToAsync<OrderWizardParticipantsStepViewModel, OrderWizardController>(this);
            else if (stepType == typeof(QuoteWizardInfoStepViewModel))
                await NavigationService.NavigateToAsync<QuoteWizardInfoStepViewModel, OrderWizardController>(this);
            else if (stepType == typeof(OrderWizardWorkLocationStepViewModel))
                await NavigationService.NavigateToAsync<OrderWizardWorkLocationStepViewModel, OrderWizardController>(this);
        }

        /// <summary>
        /// Any mode other than Order or Quote throws before anything is saved.
        /// </summary>
        protected override async Task OnSave()
        {
            switch (WizardContext.Mode)
            {
                case OrderWizardMode.Order:
                    await SaveOrder();
                    break;
                case OrderWizardMode.Quote:
                    await SaveQuote();
                    break;
                default:
                    throw new ArgumentOutOfRangeException($"Saving for {WizardContext.Mode} mode is not implemented");
            }
        }

        /// <summary>
        /// Builds a new QuoteOrderModel from the context and stores it. Customer name and address
        /// text come from the order's fields, while the business flag, company number and
        /// coordinates come from the selected Customer, which must be set by this point.
        /// </summary>
        private async Task SaveQuote()
        {
            var quoteOrder = new QuoteOrderModel();
            var settings = _settingsManager.GetSettings();
            var order = WizardContext.Order;
            var quoteInfo = WizardContext.QuoteInfo;
            // The quote launch never sets BackofficeId, so this is null unless a step assigned it.
            quoteOrder.BackofficeId = WizardContext.BackofficeId;
            quoteOrder.CustomerId = WizardContext.Customer.Id;
            quoteOrder.EmployeeId = settings.IdAns;
            quoteOrder.ResponsibleEmployeeId = order.OfficialInChargeId;
            // Without a selected contract, ContractId keeps the value the new model starts with.
            if (WizardContext.SelectedContract != null)
            {
                quoteOrder.ContractId = WizardContext.SelectedContract.Id;
            }
            quoteOrder.Name = WizardContext.Order.OrderName;

            quoteOrder.CustomerBackofficeId = WizardContext.Customer.BackofficeId;
            quoteOrder.CustomerName = order.CustomerName;
            quoteOrder.CustomerAddressName = order.AddressName;
            quoteOrder.CustomerAddress1 = order.Address;
            quoteOrder.CustomerAddress2 = order.Address2;
            quoteOrder.CustomerAddress3 = order.Address3;
            quoteOrder.CustomerAddress4 = order.Address4;
            quoteOrder.CustomerStreetNumber = order.Street;
            quoteOrder.CustomerPostcode = order.PostalCode;
            quoteOrder.CustomerTown = order.Town;
            quoteOrder.CustomerCountry = order.Country;
            // Stored as an int: 1 for a business customer, 0 otherwise.
            quoteOrder.CustomerBusiness = WizardContext.Customer.IsBusinessCustomer ? 1 : 0;
            quoteOrder.CustomerCompanyNumber = WizardContext.Customer.CompanyNumber;
            quoteOrder.CustomerLatitude = WizardContext.Customer.Latitude;
            quoteOrder.CustomerLongitude = WizardContext.Customer.Longitude;

            // Null-conditional reads leave every workplace text field null when there is no
            // WorkLocation, for example when the work location step is left out of the flow.
            quoteOrder.WorkplaceAddressName = WizardContext.WorkLocation?.Name;
            quoteOrder.WorkplaceAddress1 = WizardContext.WorkLocation?.Address;
            quoteOrder.WorkplaceAddress2 = WizardContext.WorkLocation?.Address2;
            quoteOrder.WorkplaceAddress3 = WizardContext.WorkLocation?.Address3;
            quoteOrder.WorkplaceAddress4 = WizardContext.WorkLocation?.Address4;
            quoteOrder.WorkplaceStreetNo = WizardContext.WorkLocation?.Street;
            quoteOrder.WorkplacePostcode = WizardContext.WorkLocation?.Postcode;
            quoteOrder.WorkplaceTown = WizardContext.WorkLocation?.Town;
            quoteOrder.WorkplaceCountry = WizardContext.WorkLocation?.Country?.Alpha2;
            // Workplace coordinates are read from the order rather than from WorkLocation.
            quoteOrder.WorkplaceLatitude = order.WorkLocationLatitude;
            quoteOrder.WorkplaceLongitude = order.WorkLocationLongitude;

            // Grouping standard values
            quoteOrder.Grouping1DefaultValue = order.StandardGrouping1;
            quoteOrder.Grouping2DefaultValue = order.StandardGrouping2;
            quoteOrder.Grouping3DefaultValue = order.StandardGrouping3;

            // categories
            quoteOrder.MainCategoryId = order.OrderCategory;
            quoteOrder.ExtraCategory1Id = order.Extra1Category;
            quoteOrder.ExtraCategory2Id = order.Extra2Category;

            quoteOrder.Status = QuoteOrderStatus.New;
            var currentDate = DateTime.Now;
            // Both dates use the current hour with minutes and seconds dropped, e.g. 09:45:12
            // becomes 09:00:00 on today's date, and the create and status change dates get the
            // same value.
            var resultDate = currentDate.Date.AddHours(currentDate.Hour);
            quoteOrder.CreateDate = resultDate;
            quoteOrder.StatusChangedDate = resultDate;

            quoteOrder.RepairCauseId = order.RepairCauseId;
            quoteOrder.InstallationServiceLevelId = order.InstallationServiceLevelId;
            quoteOrder.CustomerReference = order.CustomerReference;
            quoteOrder.Requisition = order.Requisition;
            quoteOrder.MainOrder = order.MainOrder;
            quoteOrder.CustomerDefectDescription = order.CustomerDefectDescription;

            // Runs after the direct assignments above, so if it sets any of those fields its
            // values are the ones saved.
            quoteOrder.UpdateInfo(quoteInfo);

            QuoteOrderOrderType quoteOrderOrderType;
            // The quote type follows order.Type, not SelectedOrderType. Only Order, Repair and
            // InstallationService map, and any other value throws before the quote is saved.
            switch (order.Type)
            {
                case OrderType.Order:
                    quoteOrderOrderType = QuoteOrderOrderType.Order;
                    break;
                case OrderType.Repair:
                    quoteOrderOrderType = QuoteOrderOrderType.Repair;
                    break;
                case OrderType.InstallationService:
                    quoteOrderOrderType = QuoteOrderOrderType.InstallationService;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            quoteOrder.QuoteOrderType = quoteOrderOrderType;

            if (quoteOrderOrderType == QuoteOrderOrderType.InstallationService ||
                quoteOrderOrderType == QuoteOrderOrderType.Repair)
            {
                // Repair and InstallationService quotes carry the first selected equipment id, and
                // a null or empty selection gives 0. Other types leave InstallationId unset.
                quoteOrder.InstallationId = WizardContext.SelectedEquipments?.FirstOrDefault() ?? 0;
            }

            var quoteId = _quoteOrderManager.SaveQuoteOrderModel(quoteOrder);

            // Last used categories are recorded only after the save call returns, so a save that
            // throws leaves the preferences unchanged.
            _preferences.LastUsedCategoryId = order.OrderCategory;
            _preferences.LastUsedExtra1CategoryId = order.Extra1Category;
            _preferences.LastUsedextra2CategoryId = order.Extra2Category;

            quoteOrder.QuoteOrderId = quoteId;
            
            // Resets navigation to the quote list root with the new quote's menu open.
            await NavigationService.NavigateToRootAsync<QuoteListViewModel, QuoteListViewModel.NavigationData>(QuoteListViewModel.NavigationData.OpenQuoteMenu(quoteId));
        }

        /// <summary>
        /// Completes WizardContext.Order, saves it, then uses the returned id for the default
        /// appointment, checklists and equipment links before returning to the order list. In copy
        /// mode it needs BaseOrder, WorkLocation and SelectedAddress to be set, which the copy
        /// launch does.
        /// </summary>
        private async Task SaveOrder()
        {
            var order = WizardContext.Order;
            var baseOrder = WizardContext.BaseOrder;
            var settings = _settingsManager.GetSettings();

            // The backoffice id becomes the order number, and whether it is empty later decides
            // the order state.
            WizardContext.Order.OrderNumber = WizardContext.BackofficeId;

            // Copies keep the base order's priority category and Elementer. New orders take the
            // contract's default priority or the general one, and the ElementerVanlig setting.
            WizardContext.Order.PriorityCategoryId = WizardContext.IsCopyOrder ? baseOrder.PriorityCategoryId : GetDefaultPriorityCategoryId();
            // The message comes from the selected contract for copies as well, and is empty when
            // there is none.
            WizardContext.Order.Message = GetDefaultMessage();
            WizardContext.Order.Elementer = WizardContext.IsCopyOrder ? baseOrder.Elementer : settings.ElementerVanlig;
            WizardContext.Order.IsActive = true;
            // Unlike the hour-truncated dates elsewhere, OrderDate keeps the full current time.
            WizardContext.Order.EmployeeId = _settingsManager.GetMachineOwner().Id;
            WizardContext.Order.OrderDate = DateTime.Now;

            // For grouping, copies take all grouping fields from the base order, including the
            // editable values. New orders with a category take the fields from that category, and
            // their editable values are not touched. An OrderCategory of 0 leaves the grouping
            // fields as the steps left them.
            if (WizardContext.IsCopyOrder)
            {
                order.Grouping1Enabled = baseOrder.Grouping1Enabled;
                order.Grouping2Enabled = baseOrder.Grouping2Enabled;
                order.Grouping3Enabled = baseOrder.Grouping3Enabled;
                order.GroupingRequired = baseOrder.GroupingRequired;
                order.StandardGrouping1 = baseOrder.StandardGrouping1;
                order.StandardGrouping2 = baseOrder.StandardGrouping2;
                order.StandardGrouping3 = baseOrder.StandardGrouping3;
                order.FixedGrouping1Values = baseOrder.FixedGrouping1Values;
                order.FixedGrouping2Values = baseOrder.FixedGrouping2Values;
                order.FixedGrouping3Values = baseOrder.FixedGrouping3Values;
                order.EditableGrouping1Values = baseOrder.EditableGrouping1Values;
                order.EditableGrouping2Values = baseOrder.EditableGrouping2Values;
                order.EditableGrouping3Values = baseOrder.EditableGrouping3Values;
            }
            else if (order.OrderCategory != 0)
            {
                var category = _categoryManager.GetCategory(order.OrderCategory);
            
                order.Grouping1Enabled = category.Grouping1;
                order.Grouping2Enabled = category.Grouping2;
                order.Grouping3Enabled = category.Grouping3;
                order.GroupingRequired = category.GroupingRequired;
                order.StandardGrouping1 = category.StandardGrouping1;
                order.StandardGrouping2 = category.StandardGrouping2;
                order.StandardGrouping3 = category.StandardGrouping3;
                order.FixedGrouping1Values = category.ValuesGrouping1;
                order.FixedGrouping2Values = category.ValuesGrouping2;
                order.FixedGrouping3Values = category.ValuesGrouping3;
            }
            // Copies also take contact, invoice cost types, labels, department and the whole
            // secondary customer from the base order. The two addresses are read from
            // WizardContext instead, which the copy launch seeded from the base order, so whatever
            // the steps changed in those models is what gets saved.
            if (WizardContext.IsCopyOrder)
            {
                order.CustomerName = baseOrder.CustomerName;
                order.ContactName = baseOrder.ContactName;
                order.ContactPhone = baseOrder.ContactPhone;
                order.ContactMobile = baseOrder.ContactMobile;
                order.Email = baseOrder.Email;
                order.ContactEmail = baseOrder.ContactEmail;

                order.InvoiceCostTypeAdditions = baseOrder.InvoiceCostTypeAdditions;
                order.InvoiceCostTypeChanges = baseOrder.InvoiceCostTypeChanges;
                order.InvoiceCostTypeAgreedWork = baseOrder.InvoiceCostTypeAgreedWork;

                order.LabelKBHeading = baseOrder.LabelKBHeading;
                order.LabelKB1 = baseOrder.LabelKB1;
                order.LabelKB2 = baseOrder.LabelKB2;
                order.LabelFase = baseOrder.LabelFase;
                order.CustomerCategory = baseOrder.CustomerCategory;
                order.DepartmentId = baseOrder.DepartmentId;

                order.SecondaryCustomerLocked = baseOrder.SecondaryCustomerLocked;
                order.Customer2Id = baseOrder.Customer2Id;
                order.Customer2BackOfficeId = baseOrder.Customer2BackOfficeId;
                order.Customer2BusinessCustomer = baseOrder.Customer2BusinessCustomer;
                order.Customer2Comment = baseOrder.Customer2Comment;
                order.Customer2CompanyNumber = baseOrder.Customer2CompanyNumber;
                order.Customer2Name = baseOrder.Customer2Name;
                order.Customer2ContactName = baseOrder.Customer2ContactName;
                order.Customer2Phone = baseOrder.Customer2Phone;
                order.Customer2Mobile = baseOrder.Customer2Mobile;
                order.Customer2Email = baseOrder.Customer2Email;
                order.Customer2AddressName = baseOrder.Customer2AddressName;
                order.Customer2Address1 = baseOrder.Customer2Address1;
                order.Customer2Street = baseOrder.Customer2Street;
                order.Customer2Address2 = baseOrder.Customer2Address2;
                order.Customer2PostalCode = baseOrder.Customer2PostalCode;
                order.Customer2Town = baseOrder.Customer2Town;
                order.Customer2Address3 = baseOrder.Customer2Address3;
                order.Customer2Address4 = baseOrder.Customer2Address4;
                order.Customer2Country = baseOrder.Customer2Country;
                order.Customer2Latitude = baseOrder.Customer2Latitude;
                order.Customer2Longitude = baseOrder.Customer2Longitude;
                order.Customer2Category = baseOrder.Customer2Category;

                order.WorkLocationName = WizardContext.WorkLocation.Name;
                order.WorkLocationAddress = WizardContext.WorkLocation.Address;
                order.WorkLocationStreet = WizardContext.WorkLocation.Street;
                order.WorkLocationAddress2 = WizardContext.WorkLocation.Address2;
                order.WorkLocationAddress3 = WizardContext.WorkLocation.Address3;
                order.WorkLocationPostalCode = WizardContext.WorkLocation.Postcode;
                order.WorkLocationTown = WizardContext.WorkLocation.Town;
                order.WorkLocationCountry = WizardContext.WorkLocation.Country?.Alpha2;
                order.WorkLocationAddress4 = WizardContext.WorkLocation.Address4;
                order.WorkLocationLatitude = WizardContext.WorkLocation.Latitude;
                order.WorkLocationLongitude = WizardContext.WorkLocation.Longitude;

                order.AddressName = WizardContext.SelectedAddress.Name;
                order.Address = WizardContext.SelectedAddress.Address;
                order.Street = WizardContext.SelectedAddress.Street;
                order.Address2 = WizardContext.SelectedAddress.Address2;
                order.Address3 = WizardContext.SelectedAddress.Address3;
                order.PostalCode = WizardContext.SelectedAddress.Postcode;
                order.Town = WizardContext.SelectedAddress.Town;
                order.Country = WizardContext.SelectedAddress.Country?.Alpha2;
                order.Address4 = WizardContext.SelectedAddress.Address4;
                order.Latitude = WizardContext.SelectedAddress.Latitude;
                order.Longitude = WizardContext.SelectedAddress.Longitude;

            } else if (WizardContext.WorkLocation != null) {
                // Outside copy mode, only the work location's text fields and country are written.
                // Its coordinates are not copied here, the order's own address fields are left as
                // they are, and WorkLocation.Country must be non-null.
                order.WorkLocationName = WizardContext.WorkLocation.Name;
                order.WorkLocationAddress = WizardContext.WorkLocation.Address;
                order.WorkLocationStreet = WizardContext.WorkLocation.Street;
                order.WorkLocationAddress2 = WizardContext.WorkLocation.Address2;
                order.WorkLocationAddress3 = WizardContext.WorkLocation.Address3;
                order.WorkLocationPostalCode = WizardContext.WorkLocation.Postcode;
                order.WorkLocationTown = WizardContext.WorkLocation.Town;
                order.WorkLocationCountry = WizardContext.WorkLocation.Country.Alpha2;
                order.WorkLocationAddress4 = WizardContext.WorkLocation.Address4;
            }


            // A non-empty order number marks the order as existing, e.g. "A100" gives Confirmed
            // and isExistingOrder true, while null or an empty string gives PendingApproval; the
            // flag is also passed on to the checklist call.
            var isExistingOrder = !string.IsNullOrEmpty(WizardContext.Order.OrderNumber);
            order.State = isExistingOrder ? OrderStatus.Confirmed : OrderStatus.PendingApproval;


            var orderId = _orderManager.SaveOrderModel(WizardContext.Order);
            
            // A default appointment is made only for orders shown in the calendar that are neither
            // free nor planned at the office. These flags are read from the order, not from the
            // context's IsFreeOrder or PlanAtTheOffice.
            if (WizardContext.Order.ShowInCalendar && !WizardContext.Order.IsFree && !WizardContext.Order.PlannedAtOffice)
            {
                _orderManager.CreateDefaultAppointment(orderId);
            }

            // The id is stored on the order before the checklist and equipment calls, which work
            // from the order and its Id, including the possibly null SelectedEquipments list.
            order.Id = orderId;

            //Add Tasks
            _checklistManager.AddChecklistsToOrder(order, WizardContext.SelectedEquipments, isExistingOrder);

            //Save preferences
            _preferences.LastUsedCategoryId = order.OrderCategory;
            _preferences.LastUsedExtra1CategoryId = order.Extra1Category;
            _preferences.LastUsedextra2CategoryId = order.Extra2Category;

            //Add Installations
            _installationManager.UpdateOrderEquipments(WizardContext.SelectedEquipments, order.Id);

            // Remembers the new order so the order list can pick it, then resets navigation to the
            // order list root with that order's menu open.
            _preferences.OrderListLastUsedOrderId = orderId;
            await NavigationService.NavigateToRootAsync<OrderListViewModel, OrderListViewModel.NavigationData>(OrderListViewModel.NavigationData.OpenOrderMenu(orderId));
        }

        /// <summary>
        /// The contract's default priority category wins when it is above 0. With no contract the
        /// lifted comparison on null is false, so the category manager's default is used; e.g. a
        /// contract default of 7 is returned as is, while 0 or no contract falls back.
        /// </summary>
        private int GetDefaultPriorityCategoryId()
        {
            if (WizardContext.SelectedContract?.DefaultPriorityCategoryId > 0)
            {
                return WizardContext.SelectedContract.DefaultPriorityCategoryId;
            }
            else
            {
                return _categoryManager.GetDefaultPriorityCategoryId();
            }
        }

        /// <summary>
        /// Returns the contract's default message, or an empty string rather than null when there
        /// is no contract or its message is null or empty.
        /// </summary>
        private string GetDefaultMessage()
        {
            if (!string.IsNullOrEmpty(WizardContext.SelectedContract?.DefaultMessage))
            {
                return WizardContext.SelectedContract.DefaultMessage;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// This method is used to manage the current flow, if equipment continue, etc
        /// </summary>
        protected override void OnUpdateCurrentFlow()
        {
            // Starts from all five order steps in order and removes those that do not apply. The
            // defect description step is removed unless Order.Type is Repair, and the work
            // location step is removed when the local KopierAdresseNyOrdre setting is on. In quote
            // mode, participants is dropped and the quote info step is appended last. E.g. a
            // Repair quote with the setting off gives Customer, WorkLocation, DefectDescription,
            // General, QuoteInfo. The result reflects Order.Type at the time of the call.
            var tree = new System.Collections.ObjectModel.ObservableCollection<Type>
            {
                typeof(OrderWizardCustomerStepViewModel),
                typeof(OrderWizardWorkLocationStepViewModel),
                typeof(OrderWizardDefectDescriptionStepViewModel),
                typeof(OrderWizardGeneralStepViewModel),
                typeof(OrderWizardParticipantsStepViewModel)
            };

            if (WizardContext.Order.Type != OrderType.Repair)
                tree.Remove(typeof(OrderWizardDefectDescriptionStepViewModel));

            if (_settingsManager.GetSettingsLocal().KopierAdresseNyOrdre)
                tree.Remove(typeof(OrderWizardWorkLocationStepViewModel));

            if (WizardContext.Mode == OrderWizardMode.Quote)
            {
                tree.Remove(typeof(OrderWizardParticipantsStepViewModel));
                tree.Add(typeof(QuoteWizardInfoStepViewModel));
            }

            CurrentFlow = tree;
        }

        /// <summary>
        /// Chooses one installation id from a list. A null or empty list gives 0, and a single
        /// entry is returned as is. With several, the first whose EquipmentType is Tilsynsanlegg
        /// wins, otherwise the first entry; e.g. for [5, 8, 9] where 8 and 9 match, 8 is returned,
        /// and with no match, 5.
        /// </summary>
        public int GetDefaultInstallation(System.Collections.Generic.List<int> installationList)
        {
            var defaultInstallation = 0;

            if (installationList?.Count == 1)
            {
                defaultInstallation = installationList.FirstOrDefault();
            }
            else if (installationList?.Count > 1)
            {
                installationList.ForEach(item =>
                {
                    // 0 serves as the not-found marker, so once a match is found the remaining ids
                    // are not looked up.
                    if (defaultInstallation == 0)
                    {
                        var installation = _installationManager.GetInstallationById(item);

                        if (installation.EquipmentType == InstallationType.Tilsynsanlegg)
                            defaultInstallation = item;
                    }
                });

                // No Tilsynsanlegg entry among several ids falls back to the first one in list
                // order.
                if (defaultInstallation == 0)
                {
                    defaultInstallation = installationList.FirstOrDefault();
                }
            }

            return defaultInstallation;
        }
    }
}

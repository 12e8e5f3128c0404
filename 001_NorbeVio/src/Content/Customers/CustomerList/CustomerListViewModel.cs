/*
 * Drives the customer list screen. Items are loaded from the local database into an observable
 * collection. Tapping an item looks up the full customer and opens its details. Each item's
 * context menu starts the equipment, site or order wizard, a phone, SMS or email action, or a map.
 * GetListItemMenuParameters builds that menu and also stores the item's mappable addresses, which
 * the show-address action reads later. Remote search results open the customer picker, and the
 * picker's result comes back through ReactivateAsync, which puts the chosen customer at the top of
 * the list and opens its details.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Services.Map;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.PhoneMessaging;
using NorbeVio.Shared;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.CustomerDetails;
using NorbeVio.Content.Customers.CustomerPicker;
using NorbeVio.Content.Map;
using NorbeVio.Content.Shared;
using NorbeVio.Sync.Interfaces;
using NorbeVio.Wizards.EquipmentSite.Equipment;
using NorbeVio.Wizards.EquipmentSite.Site;
using NorbeVio.Wizards.OrderWizard;
using Newtonsoft.Json;

namespace NorbeVio.Content.Customers.CustomerList
{
  [MasterViewModel]
  public class CustomerListViewModel : CustomerListViewModelBase<CustomerListItemTemplateViewModel, NullContext>, IAcceptsResult<CustomerPickerViewModel.ScreenResult>
  {
    /// <summary>
    /// The service fields are marked JsonIgnore so that Newtonsoft serialization of the view model
    /// leaves them out.
    /// </summary>
    [JsonIgnore]
    private readonly IExtendedMessagingService _phoneMessaging;

    private Customer _selectedCustomer;

    public Customer SelectedCustomer
    {
        get => _selectedCustomer;
        set
        {
            // The lookup runs only when the value actually changes to a non-null customer.
            if (SetField(ref _selectedCustomer, value) && SelectedCustomer != null)
            {
                // A nonzero Id is matched against the item CustomerId. Otherwise the GetByID value
                // is matched against the item model's GetById. If both are 0, SelectedItem is left
                // as it is, and if nothing matches, FirstOrDefault sets it to null.
                if (SelectedCustomer.Id != 0)
                {
                    SelectedItem = Items.FirstOrDefault(model => model.CustomerId == SelectedCustomer.Id);
                }
                else if (SelectedCustomer.GetByID != 0)
                {
                    SelectedItem = Items.FirstOrDefault(model => model.Model.GetById == SelectedCustomer.GetByID);
                }
            }
        }
    }

    private readonly IOrderWizardLauncher _orderWizardLauncher;

    [JsonIgnore]
    private readonly IMapService _mapService;

    [JsonIgnore]
    private readonly IInstallationManager _installationManager;

    [JsonIgnore]
    private readonly ICategoryManager _categoryManager;

    [JsonIgnore]
    private readonly IChecklistManager _checklistManager;

    [JsonIgnore]
    private readonly IMaterialManager _materialManager;

    [JsonIgnore]
    private readonly IOrderManager _orderManager;

    [JsonIgnore]
    private readonly IFileManager _fileManager;

    [JsonIgnore]
    private readonly IParticipantsManager _participantsManager;

    public CustomerListViewModel(
      ISharedPreferences sharedPreferences,
      MenuController menuController,
      ISettingsManager settingsManager,
      ICustomerManager customerManager,
      ISyncManager syncManager,
      IMapService mapService,
      IOrderWizardLauncher orderWizardLauncher,
      IInstallationManager installationManager,
      ICategoryManager categoryManager,
      IChecklistManager checklistManager,
      IOrderManager orderManager,
      IMaterialManager materialManager,
      IFileManager fileManager,
      IParticipantsManager participantsManager,
      IExtendedMessagingService phoneMessaging)
      : base(sharedPreferences, menuController, settingsManager, customerManager, syncManager)
    {
      _mapService = mapService;
      _orderWizardLauncher = orderWizardLauncher;
      _installationManager = installationManager;
      _categoryManager = categoryManager;
      _checklistManager = checklistManager;
      _orderManager = orderManager;
      _materialManager = materialManager;
      _fileManager = fileManager;
      _participantsManager = participantsManager;
      _phoneMessaging = phoneMessaging;
    }

    protected override async Task OnInitializeAsync()
    {
      await base.OnInitializeAsync();

      NavigationBarVM.Title = SharedStrings.CustomerList_Title;
      NavigationBarVM.ShowPageMenuButton = true;
      NavigationBarVM.ShowSearchButton = true;
    }

    /// <summary>
    /// The load is synchronous, so the method returns an already completed task. Each call replaces
    /// the whole Items collection rather than changing it in place.
    /// </summary>
    protected override Task LoadItems()
    {
      var items = LoadItemsFromDb();
      Items = new ObservableCollection<CustomerListItemTemplateViewModel>(items);

      return Task.CompletedTask;
    }

    protected override MenuParameters GetContextMenuParameters()
        => new MenuParameters(MenuId.CustomerListContextMenu);

    protected override async Task ProcessItemTappedAsync(CustomerListItemTemplateViewModel obj)
    {
      await base.ProcessItemTappedAsync(obj);

      // The item's CustomerId and its model's GetById are passed, with zeros for the three
      // arguments in between. Assigning SelectedCustomer also runs the setter's SelectedItem
      // lookup, and ShowCustomerDetails then reads the new value.
      SelectedCustomer = CustomerManager.GetCustomer(obj.CustomerId, 0, 0, 0, obj.Model.GetById);
      await ShowCustomerDetails();
    }

    public async override Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, CustomerListItemTemplateViewModel model)
    {
      await base.ProcessListItemMenuAsync(menuItem, model);

      switch (menuItem.MenuId)
      {
        case MenuItemModelId.CustomerListItemAddEquipment:
          var addEquipmentWizardCtrl = new EquipmentWizardController(Navigation, _installationManager, _categoryManager,
              _checklistManager, _orderManager, _materialManager, _fileManager, SettingsManager, _participantsManager,
              this);

          // The equipment and site wizards get the customer looked up by the item model's
          // CustomerId, with null as the first argument.
          await addEquipmentWizardCtrl.RunCreateNewFlow(null, CustomerManager.GetCustomer(model.Model.CustomerId));
          break;
        case MenuItemModelId.CustomerListItemAddSite:
          var addSiteWizardCtrl = new SiteWizardController(Navigation, _installationManager, _fileManager, this);
          await addSiteWizardCtrl.RunCreateNewFlow(null, CustomerManager.GetCustomer(model.Model.CustomerId));

          break;
        case MenuItemModelId.CustomerListItemAddOrder:
          // The order wizard starts with this item's customer preset, and this view model is
          // passed along as well.
          await _orderWizardLauncher.RunWizardNewOrderFlow(new OrderWizardLauncherParameters { PredefinedCustomerId = model.CustomerId }, this);
          break;
        case MenuItemModelId.CustomerListItemCall:
          _phoneMessaging.MakePhoneCall(Dialog, model.Model.Telephone1, model.Model.Telephone2);
          break;
        case MenuItemModelId.CustomerListItemShowAddress:
            // AddressesWithLocation is filled in GetListItemMenuParameters, so this relies on the
            // item menu having been built first.
            await ShowAddress(model.Model, model.AddressesWithLocation);
          break;
        case MenuItemModelId.CustomerListItemSendEmail:
          await _phoneMessaging.SendEmail(Dialog, model.Model.EmailAddress, model.Model.Contacts);
          break;
        case MenuItemModelId.CustomerListItemSendSms:
          _phoneMessaging.SendSms(Dialog, model.Model.Telephone1, model.Model.Telephone2);
          break;
      }
    }

    protected override MenuParameters GetListItemMenuParameters(CustomerListItemTemplateViewModel itemViewModel)
    {
      // The item's full list model is found in CustomerItemModels by matching CustomerId.
      var customerModel = CustomerItemModels.FirstOrDefault(customer => customer.CustomerId == itemViewModel.CustomerId);

      // The available addresses are stored on the item view model so the show-address action can
      // reuse them without asking the map service again.
      itemViewModel.AddressesWithLocation = _mapService.GetAvailableAddresses(customerModel.Address1, customerModel.Address2,
          customerModel.StreetNumber, customerModel.PostalNumber, customerModel.PostalPlace, customerModel.Address3, customerModel.Address4);
      // A null result and an empty result both count as having no mappable address.
      var hasAddressLocations = itemViewModel.AddressesWithLocation != null && itemViewModel.AddressesWithLocation.Any();


      // Phone, SMS and email availability from the messaging service, together with the address
      // flag, go into the item's menu parameters.
      return new CustomerListItemMenuParameters(MenuId.CustomerListItemContextMenu,
          customerModel, _phoneMessaging.CanMakePhoneCall, _phoneMessaging.CanSendSms, _phoneMessaging.CanSendEmail, hasAddressLocations);
    }

    protected override CustomerListItemTemplateViewModel CreateItemTemplate(CustomerListItemModel model, bool iconsAreVisible = true)
      => new CustomerListItemTemplateViewModel(this, model, iconsAreVisible);

    protected override async Task HandleRemoteSearchResults(IEnumerable<CustomerXmlModel> customers)
    {
      // Remote search hits are not added to the list directly. The customer picker shows them
      // instead, and its result comes back through ReactivateAsync.
      var navigationData = new CustomerPickerViewModel.NavigationData(customers);
      await Navigation.NavigateToAsync<CustomerPickerViewModel, CustomerPickerViewModel.NavigationData>(navigationData);
    }

    public async Task ReactivateAsync(CustomerPickerViewModel.ScreenResult result)
    {
      // A null result or a result without a customer does nothing, so cancelling the picker leaves
      // the list unchanged.
      if (result?.Customer != null)
      {
        ThreadHelper.BeginInvokeOnMainThread(() =>
      {
          // The customer is reloaded from the manager by Id, so the item uses the list-shaped
          // model rather than the picker's object.
          var itemViewModel = CreateItemTemplate(CustomerManager.GetCustomerForList(result.Customer.Id));

          if (itemViewModel != null)
          {
              var existingItem = Items.FirstOrDefault(m => m.CustomerId == result.Customer.Id);
              // Any existing entry for the same customer is removed first, so the list never shows
              // that customer twice.
              if (existingItem != null)
              {
                  RemoveItem(existingItem);
              }

              Items.Insert(0, itemViewModel);
              // After inserting at index 0, the current sort field and sort order are applied
              // again, so the new item moves to where it belongs in the sorted list.
              ListViewItemUpdater.ForceUpdateSortings(GetSortingFieldDescriptors(GetSortingFieldId(), ListInfoBarViewModel.SelectedSortingOrder));

              SelectedItem = itemViewModel;
              ListViewItemUpdater.ForceUpdateItemVisibility(itemViewModel);

              // The displayed count is raised by one for the inserted item.
              UpdateItemsCountWithIncrement(1);
          }
      });

        // This second block is queued on the main thread after the list update and is awaited, so
        // details open only after SelectedCustomer has been set.
        await ThreadHelper.BeginInvokeOnMainThreadAsync(async () =>
        {
          SelectedCustomer = result.Customer;
          await ShowCustomerDetails();
        });
      }
    }

    public async Task SelectAndShowCustomerDetails(int customerId, CustomerMainViewModel.CustomerTopicType? selectedTopic = null)
    {
        SelectedCustomer = CustomerManager.GetCustomer(customerId);
        await ShowCustomerDetails(selectedTopic);
    }

    /// <summary>
    /// Uses the current SelectedCustomer and its Contacts, so callers set SelectedCustomer before
    /// calling this. The screen opens in Customer mode, and a null topic leaves the choice of topic
    /// to the details screen.
    /// </summary>
    private async Task ShowCustomerDetails(CustomerMainViewModel.CustomerTopicType? selectedTopic = null)
      => await Navigation.NavigateToAsync<CustomerMainViewModel, CustomerMainViewModel.NavigationData>(new CustomerMainViewModel.NavigationData
      {
          Customer = SelectedCustomer, Contacts = SelectedCustomer.Contacts, Mode = CustomerScreenMode.Customer, SelectedTopic = selectedTopic
      });

    public async Task ShowNoteMessage(string message)
      => await Dialog.ShowPopupAsync<NotePopupViewModel, string>(message, PopupStyles.NoteCustomHeight());

      private async Task ShowAddress(CustomerListItemModel model, string[] availableAddresses)
      {
          // Wraps this one customer's coordinates, address and available addresses in a location,
          // with an empty string as the fifth argument, for the single-pin map.
          var customer = new BaseLocationViewModel(model.CustomerId, model.Latitude,
          model.Longitude, model.Address, string.Empty, availableAddresses);

          await Navigation.NavigateToAsync<SinglePinMapViewModel, BaseMapViewModel.NavigationData>(
              new BaseMapViewModel.NavigationData(new List<BaseLocationViewModel> { customer }));
      }

    /// <summary>
    /// The total comes from the manager rather than from Items.Count, and the
    /// _useCustomerViewNoEquipments flag is passed along.
    /// </summary>
    protected override int GetTotalItemsCount()
        => CustomerManager.GetCustomerCountForList(_useCustomerViewNoEquipments);
}
}

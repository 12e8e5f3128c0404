/*
 * Shows an address in a child address control, lets the user edit it when allowed, and returns the
 * entered values to the previous screen. On initialization it sets the title and decides whether
 * editing is allowed from the screen mode, the order's lock, a license setting and whether the
 * order has a customer. It then initializes the child control with the starting address and that
 * flag. The child's validity is copied into IsValid, and each change refreshes OkCommand, which
 * can run only while the form is both valid and enabled. OkCommand copies the child's fields into
 * the navigation data's Result and navigates back with it.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.AddressLocation;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.OrderWorkLocation
{
	public class OrderWorkLocationAddressDetailsViewModel : NavigationContentViewModel<OrderWorkLocationAddressDetailsViewModel.NavigationData>
	{
		private IOrderManager _orderManager;
		private ISettingsManager _settingsManager;
		public AddressLocationUserControlViewModel AddressLocationUc { get; }

		public ICommand OkCommand { get; }
		public bool IsEnabled { get; set; }

		public OrderWorkLocationAddressDetailsViewModel(MenuController menuController,
			AddressLocationUserControlViewModel addressLocationUcViewModel,
			IOrderManager orderManager,
			ISettingsManager settingsManager) : base(menuController)
		{
			_orderManager = orderManager;
			_settingsManager = settingsManager;
			AddressLocationUc = addressLocationUcViewModel;
			// Copies the child's validity into IsValid so that the OK command follows the address
			// form's state.
			AddressLocationUc.SubscribeValidityChange(() =>
			{
				IsValid = AddressLocationUc.IsValid;
			});
			OkCommand = new CustomCommand(async () =>
			{
				Context.Result.Name = AddressLocationUc.Name;
				Context.Result.Address = AddressLocationUc.Address;
				Context.Result.Address2 = AddressLocationUc.Address2;
				Context.Result.Address3 = AddressLocationUc.Address3;
				Context.Result.Address4 = AddressLocationUc.Address4;
				Context.Result.Country = AddressLocationUc.SelectedCountry;
				Context.Result.Postcode = AddressLocationUc.Postcode.Value;
				Context.Result.Street = AddressLocationUc.Street;
				Context.Result.Town = AddressLocationUc.Town;

				await Navigation.NavigateBackAsync(new ScreenResult(Context.Result));
			}, () => IsValid && IsEnabled);

			IsValidChanged += (sender, args) =>
			{
				OkCommand.RaiseCanExecuteChanged();
			};
		}

		protected override async Task OnInitializeAsync()
		{
			await base.OnInitializeAsync();

			Title = Context.CustomerMode == CustomerScreenMode.Workplace
				? SharedStrings.Work_Location
				: SharedStrings.CustomerInfo_Address;

			// Everything in offline always should be editable
			IsEnabled = Context.CustomerMode == CustomerScreenMode.OfflineAll
						|| ((Context.CustomerMode != CustomerScreenMode.Customer
							 && Context.CustomerMode != CustomerScreenMode.CustomerPickerWorkLocation)
							&& !_orderManager.OrderHasFreeLock(Context.OrderId)
							&& !_settingsManager.GetSettings().LicenseHoursAndCostsClientWithOrWithoutChecklist
							&& (Context.CustomerMode != CustomerScreenMode.Order //If not an address, or the order has no customer, leave editable
								|| _orderManager.GetOrderModel(Context.OrderId).CustomerId <= 0));

			// IsEnabled is a plain auto-property, so bindings are notified by hand. For example,
			// in Order mode with no free lock and the setting off, editing is allowed only when
			// the order's CustomerId is zero or less.
			OnPropertyChanged(nameof(IsEnabled));

			await InitializeChildAsync(AddressLocationUc,
				new AddressLocationUserControlParams(Context.WorkLocation, IsEnabled));
		}

		public class NavigationData
		{
			public CustomerScreenMode CustomerMode { get; }
			public AddressLocationModel WorkLocation { get; set; }
			public AddressLocationModel Result { get; }
			public int OrderId { get; set; }

			public NavigationData(AddressLocationModel workLocation, CustomerScreenMode customerMode, int orderId)
			{
				// Result is a new model, not WorkLocation, so OK writes into a separate object.
				Result = new AddressLocationModel();
				WorkLocation = workLocation;
				CustomerMode = customerMode;
				OrderId = orderId;
			}
		}

		public class ScreenResult
		{
			public AddressLocationModel Model { get; }
			public ScreenResult(AddressLocationModel addressLocationModel)
			{
				Model = addressLocationModel;
			}
		}
	}
}

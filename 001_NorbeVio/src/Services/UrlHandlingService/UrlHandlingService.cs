using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.HoursAndCostsDetails;
using NorbeVio.Content.OrderList;
using NorbeVio.Content.OrderMenu;
using NorbeVio.Content.Sync;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Web;

namespace NorbeVio.Services.UrlHandlingService
{
	public class UrlHandlingService : IUrlHandlingService
	{
		private readonly INavigationService _navigationService;
		private readonly IDialogService _dialogService;
		private readonly ISharedPreferences _sharedPreferences;
		private readonly ISettingsManager _settingsManager;
		private readonly ISalaryCodeManager _salaryCodeManager;
		private readonly IOrderManager _orderManager;

		public UrlHandlingService(INavigationService navigationService, IDialogService dialogService, ISharedPreferences sharedPreferences, ISettingsManager settingsManager, ISalaryCodeManager salaryCodeManager, IOrderManager orderManager)
		{
			_navigationService = navigationService;
			_dialogService = dialogService;
			_sharedPreferences = sharedPreferences;
			_settingsManager = settingsManager;
			_salaryCodeManager = salaryCodeManager;
			_orderManager = orderManager;
		}

		/// <summary>
		/// Check whether the <paramref name="uri"/> is a norbevio url.
		/// </summary>
		/// <param name="uri">The url that is checked if it is a norbevio url.</param>
		/// <returns>True, if the url is a norbevio url.</returns>
		public static bool CanHandleUrl(Uri uri)
		{
			// Only the scheme is checked, case-insensitively; the host then selects the action.
			if (uri != null && string.Equals(uri.Scheme.ToLower(), "handyman"))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Check whether the <paramref name="uriString"/> is a norbevio url.
		/// </summary>
		/// <param name="uriString">The uri string that is checked if it is a norbevio url.</param>
		/// <returns>True, if the url string is a norbevio url.</returns>
		public static bool CanHandleUrl(string uriString)
		{
			try
			{
				// new Uri throws on null or malformed strings, which are reported as not
				// handleable.
				return CanHandleUrl(new Uri(uriString));
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Handle the specified url.
		/// Optionally, if the app is already running, it triggers the specified action.
		/// </summary>
		/// <param name="uri">The url.</param>
		/// <param name="appAlreadyStarted">Indicates whether the app has been already started or whether it will receive the first url.</param>
		public async Task<UrlParseResult> HandleUrl(Uri uri, bool appAlreadyStarted)
		{
			UrlParseResult result = null;
			if (CanHandleUrl(uri))
			{
				if (appAlreadyStarted)
				{
					// HandleUrl is only called after the main menu is navigated
					// So, in case we are in the main menu, let's make it invisible
					_navigationService.Model.IsMainMenuVisible = false;
				}

				NameValueCollection queryParameters = System.Web.HttpUtility.ParseQueryString(uri.Query + uri.Fragment);
				// The host is lowercased, so action names match in any case.
				string action = uri.Host.ToLower();
				if (string.Equals(action, "settings"))
				{
					// Url parameters
					string syncAddress = queryParameters.Get("syncaddress");
					// A missing or non-numeric port becomes 0 and is still stored as the sync
					// port.
					int.TryParse(queryParameters.Get("port"), out int syncPort);

					// Set result
					result = new UrlParseResultSettings { Address = syncAddress, Port = syncPort };

					// Set settings
					_sharedPreferences.SyncIpAddress1 = syncAddress;
					// Settings are saved even on a cold start; only navigation waits for a running
					// app.
					_sharedPreferences.SyncPort1 = syncPort;

					if (appAlreadyStarted)
					{
						// Navigate to synchronization view
						SyncViewModel.SyncParameters urlParameter = new SyncViewModel.SyncParameters(Sync.Enums.SyncType.Full);
						await _navigationService.NavigateToRootAsync<SyncViewModel, SyncViewModel.SyncParameters>(urlParameter);
					}
				}
				else if (string.Equals(action, "hours"))
				{
					// Url parameters
					string salaryCodeString = queryParameters.Get("code");
					int salaryCodeId = _salaryCodeManager.GetSalaryCodeIdByIdBaksystem(salaryCodeString);
					// A missing or unparsable quantity becomes 0.
					double quantity = queryParameters.Get("quantity").GetDouble().GetValueOrDefault();
					int.TryParse(queryParameters.Get("orderid"), out int orderId);
					// Order id 0 means absent or unparsable. The last used order is taken only
					// when an order menu is on the navigation stack.
					if (orderId == 0 && _navigationService.NavigationStack.Any(x => x is OrderMenuViewModel))
					{
						// Use last selected order id
						orderId = _sharedPreferences.OrderListLastUsedOrderId;
					}
					if (_orderManager.GetOrderModel(orderId) == null)
					{
						// No order id specified, and we cannot determine the last used order,
						// or something wrong with the order table
						await _dialogService.ShowMessage(SharedStrings.URLHandlingNoOrder);
						// The result is still null here, so the caller sees the URL as not
						// handled.
						return result;
					}
					string grouping1 = queryParameters.Get("grouping1");
					string grouping2 = queryParameters.Get("grouping2");
					string grouping3 = queryParameters.Get("grouping3");

					// Set result
					UrlParseResultHours urlResult = new UrlParseResultHours { SalaryCode = salaryCodeId, Quantity = quantity, OrderId = orderId, Grouping1 = grouping1, Grouping2 = grouping2, Grouping3 = grouping3 };
					result = urlResult;

					if (appAlreadyStarted)
					{
						// Navigate to Hours and Costs details
						HoursAndCostDetailsParams param = HoursAndCostDetailsParams.FromHoursUrl(urlResult);
						await _navigationService.NavigateToAsync<HoursAndCostDetailsViewModel, HoursAndCostDetailsParams>(param);
					}
				}
				else if (string.Equals(action, "order"))
				{
					// Url parameters
					string orderIdentifier = queryParameters.Get("id");
					UrlParseResultOrder orderResult = new UrlParseResultOrder { ID = orderIdentifier };
					result = orderResult;
					if (appAlreadyStarted)
					{
						// Navigate to Order
						var canProcessUrl = await _navigationService.Model.CurrentModel.ProcessUrl(orderResult);
						if (canProcessUrl == false)
						{
							OrderListViewModel.NavigationData param = OrderListViewModel.NavigationData.FromOrderUrl(orderResult);
							await _navigationService.NavigateToRootAsync<OrderListViewModel, OrderListViewModel.NavigationData>(param);
						}
					}
				}
				else if (string.Equals(action, "equipment") && _settingsManager.GetSettings().ServiceModuleLicense)
				{
					// Url parameters
					string itemIdentifier = queryParameters.Get("id");
					string serialNumber = queryParameters.Get("serialnumber");
					string scanningValue = queryParameters.Get("scanningvalue");
					UrlParseResultEquipment equipmentResult = new UrlParseResultEquipment { ID = itemIdentifier, ScanningValue = scanningValue, SerialNumber = serialNumber };
					result = equipmentResult;
					if (appAlreadyStarted)
					{
						// Navigate to equipment
						var canProcessUrl = await _navigationService.Model.CurrentModel.ProcessUrl(equipmentResult);
						if (canProcessUrl == false)
						{
							OrderListViewModel.NavigationData param = OrderListViewModel.NavigationData.FromEquipmentUrl(equipmentResult);
							await _navigationService.NavigateToRootAsync<OrderListViewModel, OrderListViewModel.NavigationData>(param);
						}
					}
				}
			}

			// Null for any scheme other than handyman, unknown actions, or unlicensed equipment
			// URLs.
			return result;
		}

		public string GetEquipmentIdUrl(string id)
		{
			// The value is appended without escaping, so it must already be valid in a query
			// string.
			return "handyman://equipment?id=" + id;
		}

		public string GetEquipmentSerialNumberUrl(string serialNumber)
		{
			return "handyman://equipment?serialnumber=" + serialNumber;
		}

		public string GetEquipmentScanningValueUrl(string scanningValue)
		{
			return "handyman://equipment?scanningvalue=" + scanningValue;
		}
	}
}

/*
 * A view model that lets the user pick a supplier connection and one of its stores, then asks that
 * supplier about the current purchase order's lines. On initialization it loads the connections
 * that can be queried, preselects the last-used supplier from shared preferences (falling back to
 * the first), and fills the store list for it. Setting SelectedWholesaler rebuilds Stores and
 * reselects a store by the same rule. CheckStoreCommand sends a status request built from the
 * order's items and opens the item list in check-supplier mode with the response; supplier client
 * errors show an error dialog instead.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Services.SupplierRemote;
using NorbeVio.Content.ExceptionHandling;
using NorbeVio.Content.PurchaseOrderSend;
using NorbeVio.Core.Logging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using static NorbeVio.Shared.PopupStyles;
using Newtonsoft.Json;

namespace NorbeVio.Content.PurchaseOrders
{
	public class QuerySupplierViewModel : ContentViewModel<QuerySupplierViewModel.NavigationData>
	{
		#region Fields

		/// <summary>
		/// Newtonsoft.Json skips these service references when the view model is serialized.
		/// </summary>
		[JsonIgnore]
		private readonly ISharedPreferences _sharedPreferences;
		[JsonIgnore]
		private readonly IGrossistFtpRepository _wholesalerFtpRepository;
		[JsonIgnore]
		private readonly IWholesalerStoreManager _wholesalerStoreManager;
		[JsonIgnore]
		private readonly IGrossistFtpManager _wholesalerManager;
		[JsonIgnore]
		private readonly SupplierClientFactory _supplierClientFactory;

		private readonly IPurchaseOrderManager _purchaseOrderManager;

		private ObservableCollection<SupplierItemModel> _wholesalers;
		private SupplierItemModel _selectedWholesaler;

		private ObservableCollection<PurchaseOrderWholesalerStore> _stores;
		private PurchaseOrderWholesalerStore _selectedStore;

		private bool _isSearchForAlternativesChecked;

		#endregion

		#region Public properties

		public ObservableCollection<SupplierItemModel> Wholesalers
		{
			get => _wholesalers;
			private set => SetField(ref _wholesalers, value);
		}

		public SupplierItemModel SelectedWholesaler
		{
			get => _selectedWholesaler;
			set
			{
				// The store list is rebuilt only when SetField returns true, so the stores follow
				// every change of supplier.
				if (SetField(ref _selectedWholesaler, value))
				{
					SetStores();
				}
			}
		}

		public ObservableCollection<PurchaseOrderWholesalerStore> Stores
		{
			get => _stores;
			set => SetField(ref _stores, value);
		}

		public PurchaseOrderWholesalerStore SelectedStore
		{
			get => _selectedStore;
			set => SetField(ref _selectedStore, value);
		}

		public bool IsSearchForAlternativesChecked
		{
			get => _isSearchForAlternativesChecked;
			set => SetField(ref _isSearchForAlternativesChecked, value);
		}

		#endregion

		#region Commands

		public CustomCommand CheckStoreCommand { get; }
		public CustomCommand CancelCommand { get; }

		#endregion

		#region Constructors

		public QuerySupplierViewModel(
			ISharedPreferences sharedPreferences,
			IGrossistFtpRepository wholesalerFtpRepository,
			IWholesalerStoreManager wholesalerStoreManager,
			IGrossistFtpManager wholesalerManager,
			SupplierClientFactory supplierClientFactory,
			IPurchaseOrderManager purchaseOrderManager
		)
		{
			_sharedPreferences = sharedPreferences;
			_wholesalerFtpRepository = wholesalerFtpRepository;
			_wholesalerStoreManager = wholesalerStoreManager;
			_wholesalerManager = wholesalerManager;
			_supplierClientFactory = supplierClientFactory;
			_purchaseOrderManager = purchaseOrderManager;

			CheckStoreCommand = new CustomCommand(async () => await CheckStoreAsync());
			CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());
		}

		#endregion

		#region Overrides

		protected override Task OnInitializeAsync()
		{
			// When no communicating suppliers exist, Wholesalers stays unset and nothing is
			// preselected.
			if (_wholesalerManager.SuppliersForCommunicationExist())
			{
				var wholesalers = _wholesalerManager.GetConnectionsForQuery();
				Wholesalers = new ObservableCollection<SupplierItemModel>(wholesalers);

				// default(int) is 0, meaning no supplier has been remembered; a remembered id that
				// is no longer in the list, say 7, falls back to the first entry.
				if (_sharedPreferences.LastUsedSupplierIdForPurchaseOrder != default(int)
					&& _wholesalers.Any())
				{
					SelectedWholesaler = _wholesalers.FirstOrDefault(x => x.Id == _sharedPreferences.LastUsedSupplierIdForPurchaseOrder) ?? _wholesalers.First();
				}
				else if (_wholesalers.Any())
				{
					SelectedWholesaler = _wholesalers.First();
				}

				// Assigning SelectedWholesaler above already runs SetStores when the value
				// changed, so this call runs it again on the same supplier.
				if (SelectedWholesaler != null)
				{
					SetStores();
				}
			}
			
			// All loading is synchronous, so an already completed task is returned.
			return Task.FromResult(true);
		}

		#endregion

		#region Methods

		private void SetStores()
		{
			// The FTP supplier record is matched on FR_Grossist equal to the selected item's Id,
			// and its FR_Grossist and Kundenr key the store lookup.
			var wholesaler = _wholesalerFtpRepository.FirstOrDefault(x => x.FR_Grossist == SelectedWholesaler.Id);
			var wholesalerStore = _wholesalerStoreManager.GetWholesalerStores(wholesaler.FR_Grossist, wholesaler.Kundenr);
			Stores = new ObservableCollection<PurchaseOrderWholesalerStore>(
				wholesalerStore.Select(x => new PurchaseOrderWholesalerStore(x)).ToList()
			);

			// The same rule as for suppliers: a remembered store id of 0 means none, and an id
			// missing from the new list falls back to the first store.
			if (_sharedPreferences.LastUsedSupplierStoreIdForPurchaseOrder != default(int) && _stores.Any())
			{
				SelectedStore = _stores.FirstOrDefault(x => x.Id == _sharedPreferences.LastUsedSupplierStoreIdForPurchaseOrder) ?? Stores.First();
			}
			else if (_stores.Any())
			{
				SelectedStore = _stores.First();
			}
		}
		
		/// <summary>
		/// When want to start querying for Send order, so not for checking the sending!
		/// </summary>
		private async Task CheckStoreAsync()
		{
			// Without a selected supplier the command does nothing and gives no feedback.
			if (SelectedWholesaler == null)
				return;

			try
			{
				// The client is created for the selected item's connection info, so each supplier
				// connection can use its own endpoint.
				var client = _supplierClientFactory.CreateForCheckSupplierStatus(SelectedWholesaler.ConnectionInfoId);
				// The purchase order's lines, asked for at the selected store.
				var request = new CheckSupplierStatusRequest
				{
					DeliveryDate = DateTime.Now,
					WareHouseNr = int.TryParse(SelectedStore?.WholesalerStore?.WholesalerId, out var wareHouseNr) ? wareHouseNr : 0,
					OrderDate = DateTime.Now,
					WantedDeliveryDate = DateTime.Now,
					ArticleList = _purchaseOrderManager.GetPurchaseOrderItemsListItems(Context.Model.Id, false)
						.Select(item => new CheckSupplierStatusRequest.Article
						{
							DeliveryDate = DateTime.Now,
							ArticleNumber = item.ItemNumber,
							Quantity = (int)Math.Ceiling(item.Antall),
							ShouldReturnAlternate = true
						}).ToList()
				};

				// In the request, WareHouseNr is the selected store's WholesalerId parsed as an
				// int, or 0 when no store is selected or the id isn't numeric. Each quantity is
				// Antall rounded up, so 2.3 is sent as 3, and every article asks for alternates.
				var response = await client.CheckSupplierStatus(request);
				await OpenListByResponse(response);
			}
			catch (SupplierClientException exception)
			{
				// Only SupplierClientException is caught here; any other exception leaves the
				// command.
				var errorDetails = ErrorMessageProvider.GetErrorDetailsText(exception);

				await Dialog.ShowErrorMessage<ErrorDialogViewModel>(
					new ErrorMessage(SharedStrings.QuerySupplier_CheckingError, errorDetails),
					AutoModal());
			}
		}

		private async Task OpenListByResponse(CheckSupplierStatusResponse response)
		{
			// The list screen gets the same purchase order, the CheckSupplier mode, a false flag
			// and the supplier's response, and shows the check results from them.
			await Navigation.NavigateToAsync<PurchaseOrderListItemListViewModel, PurchaseOrderListItemListViewModel.NavigationData>(
				new PurchaseOrderListItemListViewModel.NavigationData(Context.Model, PurchaseOrderListItemListViewModel.Mode.CheckSupplier, false, response)
			);
		}

		#endregion

		#region Navigation

		/// <summary>
		/// Transfers navigation arguments.
		/// Constructor parameters of this class need to be 100% the same these properties!
		/// </summary>
		public class NavigationData
		{
			/// <summary>
			/// The purchase order whose items are queried, read through Context.Model when the
			/// request is built and when the list opens.
			/// </summary>
			public PurchaseOrderListModel Model;

			public NavigationData(PurchaseOrderListModel model)
			{
				Model = model;
			}
		}

		#endregion
	}
}

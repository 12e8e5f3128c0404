/*
 * Runs the delivery step of sending a purchase order. It offers delivery methods and wholesaler
 * stores, keeps a delivery address and date, and on Send hands off according to
 * Context.SendModel.SendingMethod. That hand-off is a printout report screen, an email through an
 * embedded report view model, or an online upload through a supplier client. Changing the delivery
 * method or the store re-derives the default address, and the address selector and report screens
 * report back through the two ReactivateAsync overloads. A confirmed send is stored through
 * SaveOrderToDb, and the view then goes back to the PurchaseOrderSendGeneralViewModel found in the
 * navigation stack.
 */
using NorbeVio.Bll.Constants;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Services.SupplierRemote;
using static NorbeVio.Bll.Services.SupplierRemote.PurchaseOrderRequest;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.ExceptionHandling;
using NorbeVio.Content.PurchaseOrderReport;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Sync;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Services.DocumentConverter;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.PhoneMessaging;
using NorbeVio.Shared;
using NorbeVio.Sync.Enums;
using Plugin.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.PurchaseOrderSend
{
	/// <summary>
	/// Takes results from two screens it opens: a DeliveryAddress from the address selector and a
	/// ScreenResult from the purchase order report screen.
	/// </summary>
	public class PurchaseOrderSendDeliveryViewModel : NavigationContentViewModel<PurchaseOrderSendDeliveryNavParam>, IAcceptsResult<DeliveryAddress>, IAcceptsResult<PurchaseOrderReportViewModel.ScreenResult>
	{
		private readonly ISharedPreferences _sharedPreferences;
		private readonly IWholesalerStoreManager _wholesalerStoreManager;
		private readonly ITerminologyManager _terminologyManager;
		private readonly ISettingsManager _settingsManager;
		private readonly SupplierClientFactory _supplierClientFactory;
		private readonly IPurchaseOrderSendManager _purchaseOrderSendManager;
		private readonly IStoreManager _storeManager;
		/// <summary>
		/// Built in the constructor from the injected services and used only by the email path, to
		/// send the report without navigating to it.
		/// </summary>
		private readonly PurchaseOrderReportViewModel _purchaseOrderReportViewModel;

		/// <summary>
		/// Set once an address has come back from the selector and never cleared, so later visits
		/// to the selector start from the current SelectedAddress.
		/// </summary>
		private bool _reactivatedFromDeliveryAddressSelector;

		/// <summary>
		/// These ids are saved as LastDeliveryMethodID and matched on the next start to restore the
		/// choice, so changing their values would break restoring previously saved choices.
		/// </summary>
		private static readonly int PurchaseOrderDeliveryMethodWillBeSentId = 0;
		private static readonly int PurchaseOrderDeliveryMethodWillBeCollectedId = 1;
		private static readonly int PurchaseOrderDeliveryMethodCurierId = 2;

		string _deliveryAddress;
		PurchaseOrderDeliveryMethodItem _selectedDeliveryMethod;
		IEnumerable<PurchaseOrderDeliveryMethodItem> _deliveryMethods;
		IEnumerable<PurchaseOrderWholesalerStore> _wholesalerStores;
		PurchaseOrderWholesalerStore _selectedWholesalerStore;
		bool _isWholesalerStoresVisible;
		DateTime _date;
		DateTime _dateMinimum;
		GroupingsEditorPropertyModel _groupingsBindableModel;
		bool _isGroupingValid;
		bool _isGroupingVisible;

		/// <summary>
		/// Holds the chosen address object but raises no change notification; the text shown to the
		/// user lives in DeliveryAddress.
		/// </summary>
		public DeliveryAddress SelectedAddress { get; set; }
		public string DeliveryAddress
		{
			get
			{
				return _deliveryAddress;
			}
			set
			{
				SetField(ref _deliveryAddress, value);
			}
		}
		public PurchaseOrderDeliveryMethodItem SelectedDeliveryMethod
		{
			get
			{
				return _selectedDeliveryMethod;
			}
			set
			{
				SetField(ref _selectedDeliveryMethod, value);
				// Runs after SetField on every assignment, so store visibility and the default
				// address follow the new method.
				OnSelectedDeliveryMethodChanged();
			}
		}
		public IEnumerable<PurchaseOrderDeliveryMethodItem> DeliveryMethods
		{
			get
			{
				return _deliveryMethods;
			}
			set
			{
				SetField(ref _deliveryMethods, value);
			}
		}
		public IEnumerable<PurchaseOrderWholesalerStore> WholesalerStores
		{
			get
			{
				return _wholesalerStores;
			}
			set
			{
				SetField(ref _wholesalerStores, value);
			}
		}
		public PurchaseOrderWholesalerStore SelectedWholesalerStore
		{
			get
			{
				return _selectedWholesalerStore;
			}
			set
			{
				SetField(ref _selectedWholesalerStore, value);
				// Re-derives the default address, which uses the store only while the method is
				// WillBeCollected.
				OnSelectedWholesalerStoreChanged();
			}
		}
		public bool IsWholesalerStoresVisible
		{
			get
			{
				return _isWholesalerStoresVisible;
			}
			set
			{
				SetField(ref _isWholesalerStoresVisible, value);
			}
		}
		public DateTime Date
		{
			get
			{
				return _date;
			}
			set
			{
				SetField(ref _date, value);
			}
		}
		public DateTime DateMinimum
		{
			get
			{
				return _dateMinimum;
			}
			set
			{
				SetField(ref _dateMinimum, value);
			}
		}
		public GroupingsEditorPropertyModel GroupingsBindableModel
		{
			get
			{
				return _groupingsBindableModel;
			}
			set
			{
				SetField(ref _groupingsBindableModel, value);
			}
		}
		public bool IsGroupingValid
		{
			get
			{
				return _isGroupingValid;
			}
			set
			{
				SetField(ref _isGroupingValid, value);
			}
		}
		public bool IsGroupingVisible
		{
			get
			{
				return _isGroupingVisible;
			}
			set
			{
				SetField(ref _isGroupingVisible, value);
			}
		}
		public ICommand OpenDeliveryAddressCommand { get; }
		public ICommand SendCommand { get; }
		public ICommand CancelCommand { get; }

		public PurchaseOrderSendDeliveryViewModel(
			MenuController menuController,
			ISharedPreferences sharedPreferences,
			IWholesalerStoreManager wholesalerStoreManager,
			ITerminologyManager terminologyManager,
			ISettingsManager settingsManager,
			SupplierClientFactory supplierClientFactory,
			IPurchaseOrderSendManager purchaseOrderSendManager,
			IStoreManager storeManager,
			IOrderManager orderManager,
			IFileRepository fileRepository,
			IEmployeeManager employeeManager,
			IAnsatteRepository ansatteRepository,
			IGrossistRepository grossistRepository,
			IExtendedMessagingService phoneMessaging,
			IDocumentConverterService documentConverterService)
			: base(menuController)
		{
			_sharedPreferences = sharedPreferences;
			_wholesalerStoreManager = wholesalerStoreManager;
			_terminologyManager = terminologyManager;
			_settingsManager = settingsManager;
			_supplierClientFactory = supplierClientFactory;
			_purchaseOrderSendManager = purchaseOrderSendManager;
			_storeManager = storeManager;
			_purchaseOrderReportViewModel = new PurchaseOrderReportViewModel(menuController, phoneMessaging, settingsManager, sharedPreferences, documentConverterService, fileRepository, orderManager, terminologyManager, employeeManager, ansatteRepository, grossistRepository);
			Title = SharedStrings.PurchaseOrderSendDelivery_Title;
			// Today's date with a zero time part; it is the earliest date offered, and Date starts
			// on it.
			DateMinimum = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day);
			Date = DateMinimum;

			// Each command wraps one private async method of this class.
			OpenDeliveryAddressCommand = new CustomCommand(async () => await OpenDeliveryAddress());
			SendCommand = new CustomCommand(async () => await Send());
			CancelCommand = new CustomCommand(async () => await Cancel());
		}

		/// <summary>
		/// Builds the method list, loads the stores and restores the last choices. It then sets up
		/// the groupings editor and the address, and runs synchronously while returning a completed
		/// task.
		/// </summary>
		protected override Task OnInitializeAsync()
		{
			var deliveryMethods = new List<PurchaseOrderDeliveryMethodItem>
			{
				new PurchaseOrderDeliveryMethodItem
				{
					DeliveryMethod = DeliveryMethodType.WillBeSent,
					DisplayName = SharedStrings.PurchaseOrderSendDelivery_DeliveryMethod_WillBeSent,
					Id = PurchaseOrderDeliveryMethodWillBeSentId
				},
				new PurchaseOrderDeliveryMethodItem
				{
					DeliveryMethod = DeliveryMethodType.WillBeCollected,
					DisplayName = SharedStrings.PurchaseOrderSendDelivery_DeliveryMethod_WillBeCollected,
					Id = PurchaseOrderDeliveryMethodWillBeCollectedId
				}
			};

			// Without a wholesaler connection only the two basic methods are offered and no stores
			// are loaded.
			if (Context.WholesalerConnection != null)
			{
				if (Context.WholesalerConnection.CanUseCurier)
				{
					deliveryMethods.Add(new PurchaseOrderDeliveryMethodItem
					{
						DeliveryMethod = DeliveryMethodType.Courier,
						DisplayName = SharedStrings.PurchaseOrderSendDelivery_DeliveryMethod_Curier,
						Id = PurchaseOrderDeliveryMethodCurierId
					});
				}

				var wholesalerStores = _wholesalerStoreManager.GetWholesalerStores(Context.WholesalerConnection.WholesalerId, Context.WholesalerConnection.CustomerNumber);
				WholesalerStores = wholesalerStores.Select(x => new PurchaseOrderWholesalerStore(x)).ToList();
				// With no stores this is null, and UpdateWholesalerStoreVisibility then keeps the
				// picker hidden.
				SelectedWholesalerStore = WholesalerStores.FirstOrDefault();
			}

			DeliveryMethods = deliveryMethods;

			var lastPurchaseOrderSendToId = _sharedPreferences.LastDeliveryMethodID;
			var lastDeliveryMethod = DeliveryMethods.FirstOrDefault(x => x.Id == lastPurchaseOrderSendToId);
			// WillBeSent is always in the list, so the fallback First cannot throw. For example, a
			// saved id 2 when the wholesaler cannot use a courier finds no match and falls back to
			// id 0.
			SelectedDeliveryMethod = lastDeliveryMethod != null ? lastDeliveryMethod : DeliveryMethods.First(x => x.Id == PurchaseOrderDeliveryMethodWillBeSentId);
			if (Context.Order != null)
			{
				var order = Context.Order;
				var groupingsSettingsBuilder = new GroupingsSettingsBuilder(_settingsManager, false, _terminologyManager, _sharedPreferences);
				// The three level values start empty, and the settings are built from the current
				// order.
				var model = new GroupingsEditorPropertyModel { GroupingsSettings = groupingsSettingsBuilder.BuildGroupingsSetting(order, true), Level1Value = string.Empty, Level2Value = string.Empty, Level3Value = string.Empty };

				GroupingsBindableModel = model;
				// The groupings are shown only for the EBYGGnO FTP file format, and Send checks
				// them only while they are shown.
				IsGroupingVisible = Context.WholesalerConnection != null && Context.WholesalerConnection.SendOrderFileFormatFtp == PurchaseOrderFileFormat.EBYGGnO;
			}
			// This extra call covers a restored Courier method (id 2), whose setter does not
			// re-derive the address, so the address is set in every case.
			GetDefaultDeliveryAddress();
			return Task.FromResult((object)null);
		}

		private void GetDefaultDeliveryAddress()
		{
			// The selected store counts only for WillBeCollected. For other methods the manager
			// gets null for the store and derives the address from the project and order.
			SelectedAddress = _purchaseOrderSendManager.GetDefaultDeliveryAddress(_selectedDeliveryMethod?.DeliveryMethod == DeliveryMethodType.WillBeCollected ? SelectedWholesalerStore?.WholesalerStore : null, Context.WholesalerProject, Context.Order);
			if (SelectedAddress != null)
			{
				DeliveryAddress = SelectedAddress.ToString();
			}
			else
			{
				// Without an address the prompt label is shown in its place.
				DeliveryAddress = SharedStrings.PurchaseOrderSendDelivery_DeliveryAddress_Label;
			}
		}

		private void OnSelectedWholesalerStoreChanged()
		{
			GetDefaultDeliveryAddress();
		}

		private void OnSelectedDeliveryMethodChanged()
		{
			UpdateWholesalerStoreVisibility();

			// For Courier the current address is kept unchanged.
			if (_selectedDeliveryMethod.DeliveryMethod == DeliveryMethodType.WillBeSent
				|| _selectedDeliveryMethod.DeliveryMethod == DeliveryMethodType.WillBeCollected)
			{
				GetDefaultDeliveryAddress();
			}
		}

		private void UpdateWholesalerStoreVisibility()
		{
			// The store picker appears only for WillBeCollected when at least one store was
			// loaded.
			IsWholesalerStoresVisible = _selectedDeliveryMethod != null && _selectedDeliveryMethod.DeliveryMethod == DeliveryMethodType.WillBeCollected && WholesalerStores != null && WholesalerStores.Any();
		}

		async Task OpenDeliveryAddress()
		{
			var navParam = new PurchaseOrderSendDeliveryAddressNavParam
			{
				Order = Context.Order,
				DeliveryMethod = SelectedDeliveryMethod?.DeliveryMethod,
				WholesalerStore = SelectedWholesalerStore?.WholesalerStore,
				WholesalerProject = Context.WholesalerProject
			};

			// Before any address has come back, the selector gets no address and works from the
			// order, method, store and project instead.
			if (_reactivatedFromDeliveryAddressSelector)
			{
				navParam.Address = SelectedAddress;
			}

			await Navigation.NavigateToAsync<PurchaseOrderSendDeliveryAddressViewModel, PurchaseOrderSendDeliveryAddressNavParam>(navParam);
		}

		private async Task Send()
		{
			// This blocks the send until the visible groupings are valid, leaving the order and
			// preferences untouched.
			if (IsGroupingVisible && !IsGroupingValid)
			{
				await Dialog.ShowMessage(SharedStrings.CheckGroupingsMessage, SharedStrings.CheckGroupingsTitle);
				return;
			}

			// The preferences are stored before dispatch, so they persist even if the send then
			// fails or is not confirmed.
			SaveLastSelected();

			// A sending method other than these three does nothing after the preferences are
			// saved.
			switch (Context.SendModel.SendingMethod)
			{
				case SendMethodType.FaxPrintout:
					await ShowOrderAsync();
					break;

				case SendMethodType.Email:
					await SendEmailAsync();
					break;

				case SendMethodType.Online:
					await SendOnline();
					break;
			}
		}

		private async Task ShowOrderAsync()
		{
            // The report screen returns its result to
            // ReactivateAsync(PurchaseOrderReportViewModel.ScreenResult), which finishes the save.
            var navParam = new PurchaseOrderReportViewModel.NavigationData(GetRequestOrderInfo(), Context.WholesalerConnection.WholesalerConnection);

            await Navigation.NavigateToAsync<PurchaseOrderReportViewModel, PurchaseOrderReportViewModel.NavigationData>(navParam);
		}

		private async Task SendEmailAsync()
		{
			var orderInfo = GetRequestOrderInfo();
			// The report is sent first, and then the user is asked whether it went out. Only a Yes
			// stores the order and leaves this flow.
			await _purchaseOrderReportViewModel.SendReportAsync(orderInfo, Context.WholesalerConnection.WholesalerConnection);
			var sentSuccessfully = await Dialog.ShowMessage(SharedStrings.PurchaseOrderSend_SuccesfullEmail, null, 
									SharedStrings.Yes, SharedStrings.No);
			if (sentSuccessfully)
			{
				await SaveOrderToDb();
				await Navigation.NavigateBackAsync(new ScreenResult(), Navigation.NavigationStack.First(x => x is PurchaseOrderSendGeneralViewModel));
			}
		}

		private async Task SendOnline()
		{
			// A modal, non-cancellable progress popup. Both the success path and the catch block
			// close it before any further dialog or navigation.
			var progressVM = await Dialog
				.ShowPopupAsync<IndeterminateProgressDialogViewModel, NullContext>(NullContext.Value, PopupStyles.AutoModal(), cancellable: false);
			progressVM.NavigationBarVM.Title = SharedStrings.UploadingDataToWholesalerDialogTitle;
			progressVM.Status = SharedStrings.UploadingDataToWholesalerDialogMessage;

			try
			{
				var purchaseOrderClient = _supplierClientFactory.CreateForPurchaseOrder(Context.WholesalerConnection.Id);
				var orderInfo = GetRequestOrderInfo();
				// The order is stored only after SendOrder returns. Any exception skips
				// SaveOrderToDb and goes to the error dialog.
				await purchaseOrderClient.SendOrder(orderInfo);

				await SaveOrderToDb();
				await progressVM.Cancel();

				var settings = _settingsManager.GetSettings();
				// When app auto-sync is on, the flow ends on a sync screen at the root; otherwise
				// it returns to the general send screen.
				if (settings.AutoSyncInnstillinger.HasFlag(AutoSyncInnstillinger.App))
				{
					await Navigation.NavigateToRootAsync<SyncViewModel, SyncViewModel.SyncParameters>(
						new SyncViewModel.SyncParameters(
							SyncType.Undefined,
							sjekkVarenummer: "",
							aktiverOrdre: 0,
							aktiverOrdreDeltager: 0
							)
						);
				}
				else
				{
					await Navigation.NavigateBackAsync(new ScreenResult(), Navigation.NavigationStack.First(x => x is PurchaseOrderSendGeneralViewModel));
				}
			}
			catch (Exception e)
			{
				await progressVM.Cancel();

				// Server details are added only for SupplierClientException; any other exception
				// shows the generic message with empty details.
				var serverErrorDetails = string.Empty;
				if (e is SupplierClientException sce)
				{
					serverErrorDetails = ErrorMessageProvider.GetErrorDetailsText(sce);
				}

				await Dialog.ShowErrorMessage<Content.ExceptionHandling.ErrorDialogViewModel>(
					new ErrorMessage(SharedStrings.PurchaseOrder_SendingError, serverErrorDetails, true), PopupStyles.AutoModal());
			}
		}

		private OrderInfo GetRequestOrderInfo()
		{
			// Writes the current choices into the send model first so that GetUpdatedPurchaseOrder
			// sees them. SaveOrderToDb repeats the same three writes.
			Context.SendModel.DeliveryAddress = SelectedAddress;
			Context.SendModel.DeliveryDate = Date;
			Context.SendModel.DeliveryMethod = SelectedDeliveryMethod.DeliveryMethod;

            var settings = _purchaseOrderSendManager.GetUpdateAfterSend(Context.WholesalerConnection);			
            var purchaseOrder = _purchaseOrderSendManager.GetUpdatedPurchaseOrder(Context.SendModel.PurchaseOrderId, Context.SendModel, settings);
			// Falls back to an empty string when there is no order or inner order.
			var orderId = Context.Order?.Order?.Ordrenummer ?? string.Empty;

			StoreItemModel store = null;
			// Only the own-store and department-store destinations look up a store; any other
			// destination sends an empty store id.
			if (Context.Destination == PurchaseOrderDestination.PurchasedToOwnStore) 
			{
				store = _storeManager.GetUserStore();
			}
			else if (Context.Destination == PurchaseOrderDestination.PurchasedToDepartmentStore) 
			{ 
				store = _storeManager.GetDepartmentStore();
			}
			var storeId = store?.BackOfficeId ?? string.Empty;

			// Maps the sending method to the Opprinelse code: Online 3, FaxPrintout 5, Email 7,
			// and 0 for anything else.
			var whereToOrderFromCode = 0;
			if (Context.SendModel.SendingMethod == SendMethodType.Online)
			{
				whereToOrderFromCode = 3;
			}
			if (Context.SendModel.SendingMethod == SendMethodType.FaxPrintout)
			{
				whereToOrderFromCode = 5;
			}
			if (Context.SendModel.SendingMethod == SendMethodType.Email)
			{
				whereToOrderFromCode = 7;
			}

			// Defaults to Send with empty localized text, which stays in place when the delivery
			// method matches none of the three checks below.
			TransportCode transportCode = TransportCode.Send;;
            var transportCodeLocalized = string.Empty;
			if (Context.SendModel.DeliveryMethod == DeliveryMethodType.Courier)
			{
				transportCode = TransportCode.Courier;
				transportCodeLocalized = SharedStrings.PurchaseOrderSendDelivery_DeliveryMethod_Curier;
			}

			if (Context.SendModel.DeliveryMethod == DeliveryMethodType.WillBeSent)
			{
				transportCode = TransportCode.Send;
				transportCodeLocalized = SharedStrings.PurchaseOrderSendDelivery_DeliveryMethod_WillBeSent;
			}

			if (Context.SendModel.DeliveryMethod == DeliveryMethodType.WillBeCollected)
			{
				transportCode = TransportCode.Fetch;
                transportCodeLocalized = SharedStrings.PurchaseOrderSendDelivery_DeliveryMethod_WillBeCollected;
			}

			var wholsalerProjectInfo = GetRequestProjectInfo();

            string projectText = string.Empty;
            // Free project text is used only when no wholesaler project is selected. When a
            // project exists, the text stays empty and the project info is sent instead.
            if (wholsalerProjectInfo == null)
            {
                projectText = Context.SendModel.ProjectEdit;
            }

            string customerNumber = Context.WholesalerConnection.CustomerNumber;
            // With KundeNrTilProsjekt set, no project, and ProjectEdit "P100", the customer number
            // sent is "P100" instead of the connection's number. Empty text keeps the connection's
            // number.
            if (Context.SendModel.Wholesaler.WholesalerConnection.KundeNrTilProsjekt && !string.IsNullOrEmpty(projectText))
            {
                customerNumber = projectText;
            }

			string faseText = Context.Order?.Order?.Std_Fase ?? string.Empty;
			string kb1Text = Context.Order?.Order?.Std_KB1 ?? string.Empty;
            string kb2Text = Context.Order?.Order?.Std_KB2 ?? string.Empty;

			// IdOrdre is sent as 0 when the purchase order belongs to the department-store id. The
			// store, items and project are built by the helpers below.
			return new OrderInfo
			{
				IdBestilling = Context.SendModel.PurchaseOrderId,
				Navn = purchaseOrder.Name,
				IdOrdre = purchaseOrder.OrderId != SharedConstants.DepartmentStoreId ? purchaseOrder.OrderId : 0,
				BaksystemIdOrdre = orderId,
				BaksystemIdLager = storeId,
				Saksbehandler = purchaseOrder.Entity.Saksbehandler,
				Sendt = (int)purchaseOrder.Sent,
				SendeMetode = (int)purchaseOrder.SendMethod,
    			AlleMottatt = (int)purchaseOrder.AlleMottatt,
				BestiltDato = purchaseOrder.BestilltDato,
				FraBehovMedOrdre = purchaseOrder.FraBehovMedOrdre,
				LevGrossist = purchaseOrder.LevGrossist,
				LevNavn = purchaseOrder.LevNavn,
				LevAdr1 = purchaseOrder.LevAdr1,
				LevAdr2 = purchaseOrder.LevAdr2,
				LevPostNr = purchaseOrder.LevPostNr,
				LevPostSted = purchaseOrder.LevPostSted,
				LevMerkes = purchaseOrder.LevMerkes,
				LevMelding = Context.SendModel.MessageToCarrier,
				LevDato = purchaseOrder.LevDato,
				Opprinelse = whereToOrderFromCode,
				Referanse = purchaseOrder.Referanse,
				UnikID = purchaseOrder.UnikID,
				PakkseddelMottatt = Convert.ToBoolean(purchaseOrder.PakkseddelMottatt),
				TransportMelding = purchaseOrder.TransportMelding,
                TransportCode = transportCode.ToString(),
                TransportCodeLocalized = transportCodeLocalized,
                CustomerNumber = customerNumber,
				GrossistProsjektTekst = projectText,
                KB1 = kb1Text,
                KB2 = kb2Text,
                Fase = faseText,

				GrossistLager = GetRequestStoreInfo(),
				Varer = GetRequestOrderItems(),
				GrossistProsjekt = wholsalerProjectInfo
			};
		}

		/// <summary>
		/// Returns null when no project is attached; GetRequestOrderInfo reads that null as the
		/// signal to send the free project text.
		/// </summary>
		private GrossistProsjektInfo GetRequestProjectInfo()
		{
            var wholesalerProject = Context.WholesalerProject;
			if (wholesalerProject?.Project == null)
			{
				return null;
			}

			return new GrossistProsjektInfo
			{
                IdGrossistProsjekt = wholesalerProject.Project.IdGrossistProsjekt,
                FR_Grossist = wholesalerProject.Project.FR_Grossist,
                IdBaksystem = wholesalerProject.Project.IdBaksystem,
                IdFraGrossist = wholesalerProject.Project.IdFraGrossist,
                Navn = wholesalerProject.Project.Navn,
                Hovedavtale = Convert.ToBoolean(wholesalerProject.Project.Hovedavtale),
                KundeNr = wholesalerProject.Project.KundeNr,
                Adresse1 = wholesalerProject.Project.Adresse1,
                Gatenummer = wholesalerProject.Project.Gatenummer,
                Adresse2 = wholesalerProject.Project.Adresse2,
                Postnummer = wholesalerProject.Project.Postnummer,
                PostSted = wholesalerProject.Project.PostSted
            };
		}

		/// <summary>
		/// Copies each stored item of the current purchase order into a request line. Enhet2
		/// carries the unit as formatted for display.
		/// </summary>
		private BestillingVare[] GetRequestOrderItems()
		{
			var orderItems = new List<Bll.Services.SupplierRemote.PurchaseOrderRequest.BestillingVare>();
			foreach (var item in _purchaseOrderSendManager.GetPurchaseOrderItems(Context.SendModel.PurchaseOrderId))
			{
				var newItem = new Bll.Services.SupplierRemote.PurchaseOrderRequest.BestillingVare
				{
					IdBestilling = item.IdBestilling,
					VareNummer = item.VareNummer,
					FR_Grossist = item.FR_Grossist,
					Beskrivelse = item.Beskrivelse,
					Enhet = item.Enhet,
					Enhet2 = TextFormatters.GetMaterialUnitForUI(item.Enhet, false),
					Pris = item.Pris,
					MVASats = item.MVASats,
					Antall = item.Antall,
					Mottatt = item.Mottatt,
					Antallbruk = item.AntallBruk,
					Lagersted = item.Lagersted,
					RestAntall = item.RestAntall,
					BestillingsEnhet = item.BestillingsEnhet,
					VareNummer2 = item.VareNummer2,
					VareGruppe = item.VareGruppe,
					KostPris = item.KostPris,
					URL = item.URL,
					LinjeNummer = item.LinjeNummer,
					AntallPakkseddel = item.AntallPakkseddel,
                    OriginalVareNummer = item.OriginalVareNummer
				};

				orderItems.Add(newItem);
			}

			return orderItems.ToArray();
		}

		private GrossistLagerInfo GetRequestStoreInfo()
		{
			// Returns null, so no store info is sent, when no store is selected or the wrapper
			// holds no inner store.
			var store = SelectedWholesalerStore?.WholesalerStore?.WholesalerStore;
			if (store == null)
			{
				return null;
			}

			return new GrossistLagerInfo
			{
        IdGrossistLager = store.IdGrossistLager,
        FR_Grossist = store.FR_Grossist,
        IdBaksystem = store.IdBaksystem,
        IdFraGrossist = store.IdFraGrossist,
        LagerType = store.LagerType,
        Adresse1 = store.Adresse1,
        Gatenummer = store.Gatenummer,
        Adresse2 = store.Adresse2,
        PostNummer = store.PostNummer,
        PostSted = store.PostSted,
        KundeNr = store.KundeNr,
        Navn = store.Navn
			};
		}

		/// <summary>
		/// Persists the send. Only when SavePurchaseOrderSend returns true does it ask the user
		/// about deleting the local copy and finalize the order with that answer.
		/// </summary>
		private async Task SaveOrderToDb()
		{
			Context.SendModel.DeliveryAddress = SelectedAddress;
			Context.SendModel.DeliveryDate = Date;
			Context.SendModel.DeliveryMethod = SelectedDeliveryMethod.DeliveryMethod;

			if (_purchaseOrderSendManager.SavePurchaseOrderSend(Context.SendModel))
			{
				var askToDeletePurchaseOrder = await Dialog.ShowMessage(SharedStrings.DeletePurchaseOrderLocalCopy_Message,
					SharedStrings.DeletePurchaseOrderLocalCopy_Title,
					SharedStrings.Yes, SharedStrings.No);

				_purchaseOrderSendManager.FinalizeOrder(Context.SendModel.Order.Id, askToDeletePurchaseOrder);
			}
		}

		/// <summary>
		/// Only non-null values overwrite the stored preferences, so earlier saved values survive
		/// when a field is missing.
		/// </summary>
		private void SaveLastSelected()
		{
			if (SelectedDeliveryMethod != null)
			{
				_sharedPreferences.LastDeliveryMethodID = SelectedDeliveryMethod.Id;
			}

			if (Context.SendModel?.Wholesaler?.Id != null)
			{
				_sharedPreferences.LastPurchaseOrderSendToId = Context.SendModel.Wholesaler.Id;
			}

			if (Context.SendModel?.LabelMarking != null)
			{
				_sharedPreferences.LastPurchaseOrderLabelMarking = Context.SendModel.LabelMarking;
			}

			if (Context.SendModel?.MessageToCarrier != null)
			{
				_sharedPreferences.LastPurchaseOrderMessageToCarrier = Context.SendModel.MessageToCarrier;
			}

			if (Context.SendModel?.SendingMethod != null)
			{
				_sharedPreferences.LastPurchaseOrderSendingMethodId = (int)Context.SendModel.SendingMethod;
			}

			SaveLastAddress(SelectedAddress);
		}

		/// <summary>
		/// A null address leaves the previously saved address fields as they are.
		/// </summary>
		private void SaveLastAddress(DeliveryAddress deliveryAddress)
		{
			if (deliveryAddress == null)
			{
				return;
			}

			_sharedPreferences.LastDeliveryAddress_Address = deliveryAddress.Address;
			_sharedPreferences.LastDeliveryAddress_StreetNumber = deliveryAddress.StreetNumber;
			_sharedPreferences.LastDeliveryAddress_Address2 = deliveryAddress.Address2;
			_sharedPreferences.LastDeliveryAddress_PostalCode = deliveryAddress.PostalCode;
			_sharedPreferences.LastDeliveryAddress_Town = deliveryAddress.Town;
		}

		private async Task Cancel()
		{
			await Navigation.NavigateBackAsync();
		}

		/// <summary>
		/// Only an explicit confirmation from the report screen stores the order and leaves the
		/// flow; any other result, or null, keeps this screen open.
		/// </summary>
		public async Task ReactivateAsync(PurchaseOrderReportViewModel.ScreenResult result)
		{
			if (result?.IsPurchaseOrderConfirmedAsSent == true)
			{
				await SaveOrderToDb();
				await Navigation.NavigateBackAsync(new ScreenResult(), Navigation.NavigationStack.First(x => x is PurchaseOrderSendGeneralViewModel));
			}
		}

		/// <summary>
		/// Takes the selector's result, which may be null. It formats the address with
		/// TextFormatters.FormatAddress, unlike GetDefaultDeliveryAddress, which uses ToString.
		/// </summary>
		public Task ReactivateAsync(DeliveryAddress result)
		{
			SelectedAddress = result;
			if (SelectedAddress != null)
			{
                DeliveryAddress = TextFormatters.FormatAddress(null, SelectedAddress.Address, SelectedAddress.StreetNumber, SelectedAddress.Address2, null, SelectedAddress.PostalCode, SelectedAddress.Town, null, false, false, true, false);
			}
			else
			{
				DeliveryAddress = SharedStrings.PurchaseOrderSendDelivery_DeliveryAddress_Label;
			}

			_reactivatedFromDeliveryAddressSelector = true;
			return Task.CompletedTask;
		}

		/// <summary>
		/// Empty result passed back to the general send screen when the flow completes.
		/// </summary>
		public class ScreenResult
		{
		}
	}
}

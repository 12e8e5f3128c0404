/*
 * Drives the screen that creates, copies or edits a purchase order: a validated name, a purchase
 * order type picked from three radio buttons, an optional linked order and an official in charge.
 * OnInitializeAsync fills the choices from settings and managers, then prefills fields according
 * to the NavigationData mode. Every input setter funnels into EvaluateIsValid, whose result
 * enables SaveCommand through IsValidChanged. The order picker popup calls LoadOrder back, which
 * stores the chosen order and its display name. Saving maps the chosen type back to an OrderId,
 * hands the model to the purchase order manager and returns a ScreenResult when navigating back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Constants;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.OrderList;
using NorbeVio.Controls;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Validation;
using NorbeVio.Core.Extensions;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource;
using NorbeVio.Shared;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.PurchaseOrders
{
	public class PurchaseOrderEditorViewModel : ContentViewModel<PurchaseOrderEditorViewModel.NavigationData>
	{
		private readonly IPurchaseOrderManager _purchaseOrderManager;
		private readonly ISettingsManager _settingsManager;
		private readonly IOrderManager _orderManager;
		private readonly ISharedPreferences _sharedPreferences;
		private readonly ITerminologyManager _terminologyManager;
		private readonly IParticipantsManager _participantsManager;
		/// <summary>
		/// Holds the order set by LoadOrder; it stays null until an order loads, and is read both
		/// for the validity check and for OrderId on save.
		/// </summary>
		private OrderModel _selectedOrder;
		private List<OfficialInChargeModel> _topOfficialInCharges;
		private bool _isPurchaseOrderTypeVisible;
		private bool _isSelectOrderVisible;
		private string _selectedOrderName;
		private bool _isPurchaseOrderTypeEnabled;
		private RadioButtonModel _selectedPurchaseOrderType;
		private string _officialInChargeLabel;
		private OfficialInChargeModel _selectedOfficialInCharge;
		private List<OfficialInChargeModel> _officialInCharges;

		public Validatable<string> Name
		{
			get => _name;
			set => SetField(ref _name, value);
		}
		public RadioButtonModel OwnStoreButton { get; }
		public RadioButtonModel DepartmentStoreButton { get; }
		public RadioButtonModel OrderButton { get; }
		/// <summary>
		/// Changing the type re-raises IsOrderInvalid, because that check only applies to
		/// OrderButton. It also shows the order selector only for OrderButton, then re-runs
		/// validation.
		/// </summary>
		public RadioButtonModel SelectedPurchaseOrderType
		{
			get => _selectedPurchaseOrderType;
			set
			{
				if (SetField(ref _selectedPurchaseOrderType, value))
				{
					OnPropertyChanged(nameof(IsOrderInvalid));
					IsSelectOrderVisible = (_selectedPurchaseOrderType == OrderButton);
					EvaluateIsValid();
				}
			}
		}

		public bool IsPurchaseOrderTypeEnabled
		{
			get => _isPurchaseOrderTypeEnabled;
			set => SetField(ref _isPurchaseOrderTypeEnabled, value);
		}

		public bool IsPurchaseOrderTypeVisible
		{
			get => _isPurchaseOrderTypeVisible;
			set => SetField(ref _isPurchaseOrderTypeVisible, value);
		}

		public bool IsSelectOrderVisible
		{
			get => _isSelectOrderVisible;
			set => SetField(ref _isSelectOrderVisible, value);
		}

		public string SelectedOrderName
		{
			get => _selectedOrderName;
			set
			{
				if (SetField(ref _selectedOrderName, value))
				{
					OnPropertyChanged(nameof(IsOrderInvalid));
					EvaluateIsValid();
				}
			}
		}
		private Validatable<string> _name;

		/// <summary>
		/// True only when the type is OrderButton and the order manager rejects the loaded order
		/// for purchase; the own-store and department-store types never need an order, so they
		/// always pass here.
		/// </summary>
		public bool IsOrderInvalid
		{
			get
			{
				if (SelectedPurchaseOrderType != OrderButton)
				{
					return false;
				}

				return !_orderManager.IsOrderValidForPurchase(_selectedOrder);
			}
		}

		public bool SelectOrderCommandCanExecute => Context?.Model?.Sent == PurchaseOrderSentState.NotSent;

		public string OfficialInChargeLabel
		{
			get => _officialInChargeLabel;
			set => SetField(ref _officialInChargeLabel, value);
		}

		public List<OfficialInChargeModel> TopOfficialInCharges
		{
			get => _topOfficialInCharges;
			set => SetField(ref _topOfficialInCharges, value);
		}

		/// <summary>
		/// List of Official In Charge users.
		/// </summary>
		public List<OfficialInChargeModel> OfficialInCharges
		{
			get => _officialInCharges;
			set
			{
				if (SetField(ref _officialInCharges, value))
				{
					OnPropertyChanged(nameof(OfficialInChargeIsValid));
				}
			}
		}

		public OfficialInChargeModel SelectedOfficialInCharge
		{
			get => _selectedOfficialInCharge;
			set
			{
				if (SetField(ref _selectedOfficialInCharge, value))
				{
					OnPropertyChanged(nameof(OfficialInChargeIsValid));
					EvaluateIsValid();
				}
			}
		}

		/// <summary>
		/// Valid only when an official with a positive Id is selected; a null selection, or any row
		/// whose Id is not above zero, keeps the form unsavable.
		/// </summary>
		public bool OfficialInChargeIsValid => SelectedOfficialInCharge?.Id > 0;

		public ObservableRangeCollection<RadioButtonModel> PurchaseOrderTypeCollection { get; }

		public ICommand CancelCommand { get; }
		public ICommand SaveCommand { get; }
		public ICommand SelectOrderCommand { get; }

		public PurchaseOrderEditorViewModel(
			IPurchaseOrderManager purchaseOrderManager,
			ISettingsManager settingsManager,
			IOrderManager orderManager,
			ITerminologyManager terminologyManager,
			IParticipantsManager participantsManager,
			ISharedPreferences sharedPreferences)
		{
			_purchaseOrderManager = purchaseOrderManager;
			_settingsManager = settingsManager;
			_orderManager = orderManager;
			_sharedPreferences = sharedPreferences;
			_terminologyManager = terminologyManager;
			_participantsManager = participantsManager;
			// Name must be non-empty, and its validity changes feed EvaluateIsValid so editing the
			// name can enable or disable saving.
			Name = new Validatable<string>().AddRule(new IsNotNullOrEmptyRule<string>(LocalizedStrings.SharedStrings.PurchaseOrder_Edit_NameRequiredValidation));
			Name.SubscribeValidityChange(EvaluateIsValid);
			OwnStoreButton = new RadioButtonModel(LocalizedStrings.SharedStrings.PurchaseOrder_Edit_OrderTypeOwnStore)
			{
				CustomIcon = Graphics.Forms.OwnStore,
				IsEnabled = true
			};

			DepartmentStoreButton = new RadioButtonModel(LocalizedStrings.SharedStrings.PurchaseOrder_Edit_OrderTypeDepartment)
			{
				CustomIcon = Graphics.Forms.DepartmentStore,
				IsEnabled = true
			};

			OrderButton = new RadioButtonModel(LocalizedStrings.SharedStrings.PurchaseOrder_Edit_OrderTypeOrder)
			{
				CustomIcon = Graphics.Forms.Order,
				IsEnabled = true
			};

			// The three buttons are also kept as properties, because selection, preselection and
			// saving compare SelectedPurchaseOrderType against them by reference.
			PurchaseOrderTypeCollection = new ObservableRangeCollection<RadioButtonModel>
			{
				OwnStoreButton,
				DepartmentStoreButton,
				OrderButton
			};

			// Initial
			IsPurchaseOrderTypeEnabled = true;
			IsPurchaseOrderTypeVisible = true;
			IsSelectOrderVisible = true;

			// Save's can-execute reads IsValid, so every change of IsValid has to be pushed to the
			// command here.
			IsValidChanged += (sender, args) => SaveCommand.RaiseCanExecuteChanged();

			CancelCommand = new CustomCommand(async () =>
			{
				await Navigation.NavigateBackAsync();
			});
			SaveCommand = new CustomCommand(OnSavePurchaseOrder, parameters => IsValid);
			SelectOrderCommand = new CustomCommand(SelectOrderCommandHandler, () => !SelectOrderCommandCanExecute);
		}

		protected override Task OnInitializeAsync()
		{
			SelectedOrderName = LocalizedStrings.SharedStrings.Common_OptionNone;
			OfficialInChargeLabel = _terminologyManager.GetOfficialInChargeLabel();

			// TopOfficialInCharges holds only the None row, and that row is also appended to the
			// full list so it can be picked there.
			OfficialInChargeModel topRow = new OfficialInChargeModel(LocalizedStrings.SharedStrings.Common_OptionNone);
			TopOfficialInCharges = new List<OfficialInChargeModel> { topRow };

			OfficialInCharges = _participantsManager.GetOfficialInCharges();
			OfficialInCharges.AddRange(TopOfficialInCharges);

			// Preselects the official last used when saving; if that Id is not in the list the
			// selection stays null and the form is invalid.
			SelectedOfficialInCharge = OfficialInCharges.FirstOrDefault(o => o.Id == _sharedPreferences.LastUsedPersonInChargeId);

			// Visibility must be set before the mode switch, because both preselect helpers read
			// Visible to decide which type to pick.
			OwnStoreButton.Visible = _settingsManager.GetSettings().LagerNr > 0;
			DepartmentStoreButton.Visible = _settingsManager.GetSettings().RettigheterFlags.PurchaseToCompanyStore;
			OrderButton.Visible = _settingsManager.GetSettings().RettigheterFlags.HPCBestillingOrdre;

			// Copy and Edit read Context.Model, while Add does not. Copy gets a fresh name but
			// keeps the source's type, official and order; Edit keeps all of them from the model.
			switch (Context.PurchaseOrderMode)
			{
				case PurchaseOrderModeType.Add:
					Title = LocalizedStrings.SharedStrings.PurchaseOrder_Edit_HeaderAdd;
					Name.Value = _purchaseOrderManager.CreateNewPurchaseOrderName();
					PreselectFirstPurchaseOrderType();
					break;
				case PurchaseOrderModeType.Copy:
					Title = LocalizedStrings.SharedStrings.PurchaseOrder_Edit_HeaderCopy;
					Name.Value = _purchaseOrderManager.CreateNewPurchaseOrderName();
					PreselectPurchaseOrderType();
					SelectedOfficialInCharge = OfficialInCharges.FirstOrDefault(o => o.Id == Context.Model.OfficialInChargeId);
					LoadOrder(Context.Model.OrderId);
					break;
				case PurchaseOrderModeType.Edit:
					Title = LocalizedStrings.SharedStrings.PurchaseOrder_Edit_HeaderEdit;
					Name.Value = Context.Model.Name;
					SelectedOfficialInCharge = OfficialInCharges.FirstOrDefault(o => o.Id == Context.Model.OfficialInChargeId);
					PreselectPurchaseOrderType();
					// In Edit mode the type stays changeable only when the model's SendMethod is
					// Ftp.
					IsPurchaseOrderTypeEnabled = Context.Model.SendMethod == SendMethodType.Ftp;
					SelectOrderCommand.RaiseCanExecuteChanged();
					LoadOrder(Context.Model.OrderId);
					break;
			}

			// The type picker is shown only if the own-store or department-store button is
			// visible; with just the order button there is nothing to choose.
			IsPurchaseOrderTypeVisible = OwnStoreButton.Visible || DepartmentStoreButton.Visible;

			// If the mode branch loaded no order, fall back to the order last used in the order
			// list, when one is recorded.
			if (_selectedOrder == null && _sharedPreferences.OrderListLastUsedOrderId != 0)
			{
				LoadOrder(_sharedPreferences.OrderListLastUsedOrderId);
			}

			return Task.FromResult(false);
		}

		/// <summary>
		/// Reads the type back from the stored model: OrderId 0 or Ftp sending means own store,
		/// SharedConstants.DepartmentStoreId means department store, any other Id means a linked
		/// order. Example: OrderId 0 gives OwnStoreButton whatever the send method. If the chosen
		/// button is hidden by settings, the first visible one is used instead.
		/// </summary>
		private void PreselectPurchaseOrderType()
		{
			if (Context.Model.OrderId == 0 || Context.Model.SendMethod == SendMethodType.Ftp)
			{
				SelectedPurchaseOrderType = OwnStoreButton;
			}
			else if (Context.Model.OrderId == SharedConstants.DepartmentStoreId)
			{
				SelectedPurchaseOrderType = DepartmentStoreButton;
			}
			else
			{
				SelectedPurchaseOrderType = OrderButton;
			}

			if (!SelectedPurchaseOrderType.Visible)
			{
				PreselectFirstPurchaseOrderType();
			}
		}

		/// <summary>
		/// Prefers own store, then department store; OrderButton is the last choice whether or not
		/// it is visible.
		/// </summary>
		private void PreselectFirstPurchaseOrderType()
		{
			SelectedPurchaseOrderType = OwnStoreButton.Visible ? OwnStoreButton :
				(DepartmentStoreButton.Visible ? DepartmentStoreButton : OrderButton);
		}

		/// <summary>
		/// Combines the name, official and order checks into IsValid, which in turn refreshes
		/// SaveCommand.
		/// </summary>
		private void EvaluateIsValid()
		{
			IsValid = Name.IsValid
				&& OfficialInChargeIsValid
				&& !IsOrderInvalid;
		}

		private async Task OnSavePurchaseOrder(object parameters)
		{
			// In Copy mode the source's IdBestilling goes to the manager as copyFromOrderId; Add
			// and Edit pass 0.
			int copyFromOrderId = Context.PurchaseOrderMode == PurchaseOrderModeType.Copy ? Context.Model.IdBestilling : 0;

			// Edit changes Context.Model in place; Add and Copy build a new model that gets a
			// fresh id, a unique id, NotSent and IkkeMottatt before the shared fields are written.
			PurchaseOrderModel purchaseOrder = Context.PurchaseOrderMode == PurchaseOrderModeType.Edit ? this.Context.Model : new PurchaseOrderModel();

			if (Context.PurchaseOrderMode == PurchaseOrderModeType.Add || Context.PurchaseOrderMode == PurchaseOrderModeType.Copy)
			{
				purchaseOrder.IdBestilling = _purchaseOrderManager.GetNewPurchaseOrderId();
				purchaseOrder.Sent = PurchaseOrderSentState.NotSent;
				purchaseOrder.AlleMottatt = MottattInfo.IkkeMottatt;
				purchaseOrder.UnikID = _purchaseOrderManager.CreateUniquePurchaseId();
			}

			purchaseOrder.Name = Name.Value;
			// Inverse of PreselectPurchaseOrderType: own store stores 0, department store stores
			// SharedConstants.DepartmentStoreId, and order stores the loaded order's Id. Saving
			// runs only while IsValid holds, which requires !IsOrderInvalid for the order type and
			// an official with Id above zero.
			purchaseOrder.OrderId = SelectedPurchaseOrderType == OwnStoreButton ? 0 : (SelectedPurchaseOrderType == DepartmentStoreButton ? SharedConstants.DepartmentStoreId : _selectedOrder.Id);
			purchaseOrder.OfficialInChargeId = SelectedOfficialInCharge.Id;
			// Remembered so the next initialization preselects the same official.
			_sharedPreferences.LastUsedPersonInChargeId = SelectedOfficialInCharge?.Id ?? 0;

			_purchaseOrderManager.SavePurchaseOrder(purchaseOrder, copyFromOrderId);

			// IsCreated is true only in Add mode; the saved model is returned in every mode.
			await Navigation.NavigateBackAsync(new ScreenResult
			{
				IsCreated = Context.PurchaseOrderMode == PurchaseOrderModeType.Add,
				Model = purchaseOrder
			});
		}

		/// <summary>
		/// Opens the order list as a full modal picker starting on the JobesIPlanen filter, with
		/// LoadOrder passed as the picker's callback.
		/// </summary>
		private async Task SelectOrderCommandHandler()
		{
			var navigationData = OrderListViewModel.NavigationData.PickerMode(LoadOrder);
			navigationData.PreselectedFilterType = OrdersListFilterType.JobesIPlanen;

			await Dialog.ShowPopupAsync<OrderListViewModel, OrderListViewModel.NavigationData>(
				navigationData,
				PopupStyles.FullModal());
		}

        /// <summary>
        /// The field is assigned before SelectedOrderName so that the name setter's validation
        /// already sees the new order. When no order is found the selection becomes null but the
        /// shown name is kept.
        /// </summary>
        private Task LoadOrder(int orderId)
        {
            var order = _orderManager.GetOrderModel(orderId);
            _selectedOrder = order as OrderModel;
            if (order == null)
            {
                return Task.FromResult(false);
            }

            SelectedOrderName = TextFormatters.OrderCustomerFormatting(order.OrderNumber, orderId, order.CustomerName);
            // Raised here as well, because the name setter raises it only when the formatted name
            // differs from the current one.
            OnPropertyChanged(nameof(IsOrderInvalid));
            return Task.FromResult(false);
        }

        /// <summary>
        /// Model may be null for Add; Copy and Edit read it during initialization and saving.
        /// </summary>
        public class NavigationData
		{
			public PurchaseOrderModeType PurchaseOrderMode { get; }

			public PurchaseOrderModel Model { get; }

			public NavigationData(PurchaseOrderModeType purchaseOrderMode, PurchaseOrderModel model = null)
			{
				PurchaseOrderMode = purchaseOrderMode;
				Model = model;
			}
		}

		public class ScreenResult
		{
			public bool IsCreated { get; set; }

			public PurchaseOrderModel Model { get; set; }
		}

		public enum PurchaseOrderModeType
		{
			Add,
			Copy,
			Edit
		}
	}
}

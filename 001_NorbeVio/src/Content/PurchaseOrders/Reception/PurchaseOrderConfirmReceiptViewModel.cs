/*
 * Confirms the receipt of one purchase order, taken either in full or by delivery note
 * (Pakkseddel). On initialisation it loads the purchase order and sorts it by OrderId into own
 * store, department store or customer order. That choice sets the destination text and icon,
 * whether the message, need-list option and groupings editor are shown, and the need-list name. On
 * confirm it first stores the quantities chosen in the list as AntallBruk, then asks whether the
 * reception is complete and whether to delete the purchase order. Confirm then books each item to
 * the order, the own store or a store movement, writes the items and the received flag back, and
 * optionally deletes the purchase order. It navigates back with a ScreenResult; ConfirmCommand is
 * enabled only while the groupings are valid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Constants;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Controls.Form;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Resource;
using NorbeVio.Resource.LocalizedStrings;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.PurchaseOrders.Reception
{
	public class PurchaseOrderConfirmReceiptViewModel : NavigationContentViewModel<PurchaseOrderConfirmReceiptViewModel.NavigationData>
	{
		/// <summary>
		/// Own store order id should be '0'
		/// </summary>
		private const int ownStoreOrderId = 0;

		private readonly IPurchaseOrderManager _purchaseOrderManager;
		private readonly IMaterialManager _materialManager;
		private readonly IMaterialHelperManager _materialHelperManager;
		private readonly ISettingsManager _settingsManager;
		private readonly ILagerRepository _storeRepository;
		private readonly IOrderManager _orderManager;
		private readonly ITerminologyManager _terminologyManager;
		private readonly IStoreUpdateManager _storeUpdateManager;
		private readonly IReceptionPurchaseOrderManager _receptionPurchaseOrderManager;
		private readonly ISharedPreferences _sharedPreferences;
		/// <summary>
		/// Set once in InitializeDestinationType and read for visibility and need-list naming;
		/// Confirm routes items by Context.OrderId instead.
		/// </summary>
		private DestinationTypeEnum _destinationType;
		private string _destinationText;
		private string _destinationIcon;
		private bool _isMessageVisible;
		private bool _createNeedList;
		private bool _isCreateNeedListVisible;
		private string _needListName;
		private IDeliveryNoteManager _deliveryNoteManager;
		private string _referenceText;
		private bool _isGroupingsVisible;
		/// <summary>
		/// Its Level1 to Level3 values become the grouping arguments of CreateMaterial when items
		/// are booked to a customer order.
		/// </summary>
		private GroupingsEditorPropertyModel _groupingsBindableModel;
		private bool _isGroupingsValid;

		public ICommand ConfirmCommand { get; }

		public IDictionarySupport DictionarySupport => new DictionarySupport(Navigation);

		public ICommand CancelCommand { get; }

		public string DestinationText
		{
			get { return _destinationText; }
			set { SetField(ref _destinationText, value); }
		}

		public string DestinationIcon
		{
			get { return _destinationIcon; }
			set { SetField(ref _destinationIcon, value); }
		}

		public bool IsMessageVisible
		{
			get { return _isMessageVisible; }
			set { SetField(ref _isMessageVisible, value); }
		}

		public bool CreateNeedList
		{
			get { return _createNeedList; }
			set { SetField(ref _createNeedList, value); }
		}

		public bool IsCreateNeedListVisible
		{
			get { return _isCreateNeedListVisible; }
			set { SetField(ref _isCreateNeedListVisible, value); }
		}

		public string NeedListName
		{
			get { return _needListName; }
			set { SetField(ref _needListName, value); }
		}

		public string ReferenceText
		{
			get { return _referenceText; }
			set { SetField(ref _referenceText, value); }
		}

		public bool IsGroupingsVisible
		{
			get { return _isGroupingsVisible; }
			set { SetField(ref _isGroupingsVisible, value); }
		}

		public GroupingsEditorPropertyModel GroupingsBindableModel
		{
			get { return _groupingsBindableModel; }
			set { SetField(ref _groupingsBindableModel, value); }
		}

		public bool IsGroupingsValid
		{
			get => _isGroupingsValid;
			set
			{
				// Only an actual change recomputes IsValid, which through IsValidChanged refreshes
				// ConfirmCommand's enabled state.
				if (SetField(ref _isGroupingsValid, value)) EvaluateIsValid();
			}
		}

		private void EvaluateIsValid()
		{
			// Overall validity depends on the groupings alone, so nothing else on this screen can
			// disable confirmation.
			IsValid = IsGroupingsValid;
		}

		/// <summary>
		///     Constructor
		/// </summary>
		/// <param name="menuController"></param>
		/// <param name="purchaseOrderManager"></param>
		/// <param name="orderManager"></param>
		/// <param name="storeRepository"></param>
		/// <param name="materialManager"></param>
		/// <param name="materialHelperManager"></param>
		/// <param name="settingsManager"></param>
		/// <param name="deliveryNoteManager"></param>
		/// <param name="terminologyManager"></param>
		/// <param name="storeUpdateManager"></param>
		/// <param name="receptionPurchaseOrderManager"></param>
		/// <param name="sharedPreferences"></param>
		public PurchaseOrderConfirmReceiptViewModel(MenuController menuController,
			IPurchaseOrderManager purchaseOrderManager,
			IOrderManager orderManager,
			ILagerRepository storeRepository,
			IMaterialManager materialManager,
			IMaterialHelperManager materialHelperManager,
			ISettingsManager settingsManager,
			IDeliveryNoteManager deliveryNoteManager,
			ITerminologyManager terminologyManager,
			IStoreUpdateManager storeUpdateManager,
			IReceptionPurchaseOrderManager receptionPurchaseOrderManager,
			ISharedPreferences sharedPreferences) : base(menuController)
		{
			_purchaseOrderManager = purchaseOrderManager;
			_orderManager = orderManager;
			_storeRepository = storeRepository;
			_deliveryNoteManager = deliveryNoteManager;
			_terminologyManager = terminologyManager;
			_materialManager = materialManager;
			_materialHelperManager = materialHelperManager;
			_settingsManager = settingsManager;
			_storeUpdateManager = storeUpdateManager;
			_receptionPurchaseOrderManager = receptionPurchaseOrderManager;
			_sharedPreferences = sharedPreferences;

			// The handler reads ConfirmCommand when the event fires, so the button's CanExecute is
			// re-queried whenever IsValid changes.
			IsValidChanged += (sender, args) => ConfirmCommand.RaiseCanExecuteChanged();

			// CanExecute returns IsValid, so the confirm action cannot start while the groupings
			// are invalid.
			ConfirmCommand = new CustomCommand(async () => await ConfirmCommandHandlerAsync(), () => IsValid);
			CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());
		}

		/// <summary>
		///     Initialize
		///     Setup properties for UI view
		/// </summary>
		protected override Task OnInitializeAsync()
		{
			// The pair of PurchaseOrderId and ReceiveType identifies the purchase order in every
			// manager call on this screen.
			PurchaseOrderModel purchaseOrder = _purchaseOrderManager.GetPurchaseOrder(Context.PurchaseOrderId, Context.ReceiveType);

			InitializeDestinationType(purchaseOrder);

			InitializeDestination(purchaseOrder);

			// The message is shown only when goods go straight to a customer order.
			IsMessageVisible = _destinationType == DestinationTypeEnum.PurchasedToOrder;

			// Create need list checkbox only displayed for Own store or Department store and only if flere packseddler.
			IsCreateNeedListVisible = Context.ReceiveType != PurchaseOrderReceiveType.Pakkseddel &&
									  (_destinationType == DestinationTypeEnum.PurchasedToOwnStore ||
									   _destinationType == DestinationTypeEnum.PurchasedToDepartmentStore);

			// The flag passed tells the generator whether the list belongs to the department
			// store.
			NeedListName = _deliveryNoteManager.GenerateNeedListName(_destinationType == DestinationTypeEnum.PurchasedToDepartmentStore);

			// Runs last because it reads _destinationType to decide whether groupings can be
			// edited.
			InitializeGroupings(purchaseOrder);

			// All work above is synchronous, so a completed task is returned.
			return Task.FromResult(false);
		}

		#region Initialize

		/// <summary>
		///     Gets DestinationType
		/// </summary>
		/// <param name="purchaseOrder"></param>
		private void InitializeDestinationType(PurchaseOrderModel purchaseOrder)
		{
			// Classification by OrderId: 0 means own store, SharedConstants.DepartmentStoreId
			// means department store, and any other id is a customer order.
			if (purchaseOrder.OrderId == ownStoreOrderId)
				_destinationType = DestinationTypeEnum.PurchasedToOwnStore;
			else if (purchaseOrder.OrderId == SharedConstants.DepartmentStoreId)
				_destinationType = DestinationTypeEnum.PurchasedToDepartmentStore;
			else
				_destinationType = DestinationTypeEnum.PurchasedToOrder;
		}

		/// <summary>
		///     Gets Destination
		/// </summary>
		/// <param name="purchaseOrder"></param>
		private void InitializeDestination(PurchaseOrderModel purchaseOrder)
		{
			switch (_destinationType)
			{
				case DestinationTypeEnum.PurchasedToOwnStore:
					DestinationIcon = Graphics.ListItem.Store;
					// The own store is the store whose LagerNr matches the settings; if none
					// matches, the name is null and the interpolated text ends after the label.
					int ownStoreId = _settingsManager.GetSettings().LagerNr;
					string ownStore = _storeRepository.FirstOrDefault(lager => lager.LagerNr == ownStoreId)?.LagerNavn;
					DestinationText = $"{SharedStrings.MaterialList_Store} {ownStore}";
					break;

				case DestinationTypeEnum.PurchasedToDepartmentStore:
					DestinationIcon = Graphics.ListItem.MainStore;
					DestinationText = SharedStrings.DeliveryNoteWizardDetails_DepartmentStore;
					break;

				default:
					DestinationIcon = Graphics.ListItem.Order;
					// The text uses the order number, id and customer name of the order found for
					// the purchase order's OrderId.
					OrderModel order = _orderManager.GetOrderModel(purchaseOrder.OrderId);
                    DestinationText = $"{SharedStrings.Common_Order} {TextFormatters.OrderCustomerFormatting(order.OrderNumber, order.Id, order.CustomerName)}";
					break;
			}
		}

		/// <summary>
		///     Gets Groupings
		/// </summary>
		/// <param name="purchaseOrder"></param>
		private void InitializeGroupings(PurchaseOrderModel purchaseOrder)
		{
			IsGroupingsVisible = _destinationType == DestinationTypeEnum.PurchasedToOrder;
			// The order is looked up for every destination type, including own store and
			// department store ids, and passed to the settings builder.
			OrderModel order = _orderManager.GetOrderModel(purchaseOrder.OrderId);

			var settingsBuilder = new GroupingsSettingsBuilder(_settingsManager, false, _terminologyManager, _sharedPreferences);
			var groupingsSettings = settingsBuilder.BuildGroupingsSetting(order, true);
			var groupingsModel = new GroupingsEditorPropertyModel
			{
				GroupingsSettings = groupingsSettings,
				Level1Value = string.Empty,
				Level2Value = string.Empty,
				Level3Value = string.Empty

			};
			// Groupings stay in the model but cannot be edited unless the destination is a
			// customer order.
			groupingsModel.GroupingsSettings.ForceDisableGroupings = !IsGroupingsVisible;
			GroupingsBindableModel = groupingsModel;
		}

		#endregion

		#region Command

		/// <summary>
		///     Checks first if purchase-order-items exists and
		///     shows a dialog to confirm reception and optionally to delete the whole purchase-order
		///     Execute the confirmation and navigate back
		/// </summary>
		private async Task ConfirmCommandHandlerAsync()
		{
			// Stores the list quantities as AntallBruk first, so the partial check and Confirm
			// both see the user's quantities.
			UpdatePurchaseOrderItemAntallBruks();
			bool deletePurchaseOrder = false;
			bool completeReceiption;
			// Partial reception: the user decides whether it is complete. If yes, Pakkseddel
			// always deletes the purchase order, All asks first, and other receive types keep it.
			// If no, it stays partial and nothing is deleted.
			if (_purchaseOrderManager.IsPartialReceiption(Context.PurchaseOrderId, Context.ReceiveType))
			{
				completeReceiption = await Dialog.ShowMessage(SharedStrings.PurchaseOrder_ConfirmReceiptFinishedConfirmation,
					SharedStrings.PurchaseOrderConfirmReceiptView_Title,
					SharedStrings.Yes,
					SharedStrings.No);

				if (completeReceiption)
				{
					if (Context.ReceiveType == PurchaseOrderReceiveType.Pakkseddel)
					{
						deletePurchaseOrder = true;
					}
					else if (Context.ReceiveType == PurchaseOrderReceiveType.All)
					{
						deletePurchaseOrder = await Dialog.ShowMessage(SharedStrings.PurchaseOrder_ConfirmReceiptDeleteConfirmation,
							SharedStrings.PurchaseOrderConfirmReceiptView_Title,
							SharedStrings.Yes,
							SharedStrings.No);
					}
				}
			}
			else
			{
				// Nothing partial remains, so the reception is complete without asking; only the
				// delete decision may need the user.
				completeReceiption = true;

				if (Context.ReceiveType == PurchaseOrderReceiveType.Pakkseddel)
				{
					deletePurchaseOrder = true;
				}
				else
				{
					deletePurchaseOrder = await Dialog.ShowMessage(SharedStrings.PurchaseOrder_ConfirmReceiptDeleteConfirmation,
						SharedStrings.PurchaseOrderConfirmReceiptView_Title,
						SharedStrings.Yes,
						SharedStrings.No);
				}
			}

			// Runs in every branch; a declined completion still books the items but marks the
			// purchase order DelvisMottatt.
			Confirm(completeReceiption, deletePurchaseOrder);
			// The caller learns through ScreenResult whether the reception was marked complete.
			await Navigation.NavigateBackAsync(new ScreenResult(completeReceiption));
		}

		/// <summary>
		///     Confirms all items for given purchase-order.
		///     Deletes given purchase-order, if the user confirms.
		/// </summary>
		private void Confirm(bool completeReceiption, bool deletePurchaseOrder)
		{
			// Re-read after the AntallBruk updates so the model matches the stored data before
			// AlleMottatt is changed.
			PurchaseOrderModel purchaseOrder = _purchaseOrderManager.GetPurchaseOrder(Context.PurchaseOrderId, Context.ReceiveType);

			// Zero means no need list was created; items are added to one only when this is
			// positive.
			int needListHeadId = 0;

			string referenceText = ReferenceText.CoalesceEmpty();

			if (_createNeedList)
			{
				string needListNameTex = _needListName.CoalesceEmpty();
				needListHeadId = _materialManager.CreateNeedList(needListNameTex, referenceText);
			}

			// Items are read fresh, so each AntallBruk holds the quantity written by
			// UpdatePurchaseOrderItemAntallBruks.
			List<PurchaseOrderConfirmItemModel> purchaseOrderItems = _purchaseOrderManager.GetPurchaseOrderItems(Context.PurchaseOrderId, Context.ReceiveType);

			foreach (var purchaseOrderItem in purchaseOrderItems)
			{
				// Items already received or with nothing to use are left untouched. RestAntall
				// accumulates the received amount: with Antall 10, RestAntall 4 and AntallBruk 6
				// it becomes 10, giving Mottatt; with AntallBruk 3 it becomes 7, giving
				// IkkeMottatt.
				if (purchaseOrderItem.Mottatt != (int)MottattInfo.Mottatt && purchaseOrderItem.AntallBruk > 0)
				{
					purchaseOrderItem.RestAntall += purchaseOrderItem.AntallBruk;
					purchaseOrderItem.Mottatt = (int)(purchaseOrderItem.RestAntall >= purchaseOrderItem.Antall ? MottattInfo.Mottatt : MottattInfo.IkkeMottatt);

					// Any id other than own store or department store is treated as a customer
					// order, and the item is added to that order as material.
					if (Context.OrderId != ownStoreOrderId && Context.OrderId != SharedConstants.DepartmentStoreId)
					{
						FindMaterialModel findMaterial = _materialHelperManager.FindMaterialInMultipleSources(purchaseOrderItem.VareNummer, 0, true, false);

						// When the article is not found in any source, a minimal model built from
						// the purchase item is used.
						if (findMaterial == null)
						{
							findMaterial = GetDefaultFindItem(purchaseOrderItem);
						}

						// If the item is already on the order in GT, we should not adjust it
						if (!purchaseOrderItem.ItemAlreadyOnOrder)
						{
							// Empty grouping levels are passed as empty strings, never null.
							_materialManager.CreateMaterial(purchaseOrderItem, findMaterial, Context.OrderId, _settingsManager.GetSettings().IdAns, referenceText, GroupingsBindableModel.Level1Value ?? string.Empty, GroupingsBindableModel.Level2Value ?? string.Empty, GroupingsBindableModel.Level3Value ?? string.Empty);
						}
					}
					else
					{
						if (Context.OrderId == ownStoreOrderId)
						{
							// Own-store receipts update the store stock directly from the item.
							_storeUpdateManager.UpdateStoreFromPurchaseOrder(purchaseOrderItem);
						}
						else if (Context.OrderId == SharedConstants.DepartmentStoreId)
						{
							// Department-store receipts become a store movement against the main
							// store from the settings.
							_purchaseOrderManager.CreateStoreMovement(purchaseOrderItem, _settingsManager.GetSettings().Hovedlager, 1);
						}

						// Need-list items are added only for store destinations and only when a
						// need list was created above.
						if (needListHeadId > 0)
						{
							if (Context.OrderId == ownStoreOrderId || Context.OrderId == SharedConstants.DepartmentStoreId)
							{
								_materialManager.CreateNeedListItem(needListHeadId, purchaseOrderItem);
							}
						}
					}

					// Reset AntallBruk for the next receipt
					purchaseOrderItem.AntallBruk = 0;
				}
			}

			// Update received flag and sync with the Added or Confirmed flag
			_purchaseOrderManager.UpdatePurchaseOrderItems(purchaseOrderItems, Context.ReceiveType);

			// The header becomes Mottatt when the user completed the reception, otherwise
			// DelvisMottatt.
			MottattInfo allReceived = completeReceiption ? MottattInfo.Mottatt : MottattInfo.DelvisMottatt;
			// Set on the model before UpdateSyncMottak so the sync data carries the new flag.
			purchaseOrder.AlleMottatt = allReceived;
			_purchaseOrderManager.UpdateAllReceivedFlag(purchaseOrder.IdBestilling, Context.ReceiveType, allReceived);
			_purchaseOrderManager.UpdateSyncMottak(purchaseOrder, purchaseOrderItems);

			// Deletion comes after every item and flag update has been written.
			if (deletePurchaseOrder)
			{
				_purchaseOrderManager.DeletePurchaseOrder(Context.PurchaseOrderId, Context.ReceiveType);
			}
		}

		#endregion

		#region Helper

		/// <summary>
		///     Update AntallBruk for all purchaseOrderItems
		/// </summary>
		private void UpdatePurchaseOrderItemAntallBruks()
		{
			// A null item list means no per-item quantities were passed; the manager then sets
			// every AntallBruk to the full amount.
			if (Context.PurchaseOrderItems == null)
			{
				// Set AntallBruks to full Antall - this will cause the full amount to be Confirmed on DB.
				_receptionPurchaseOrderManager.PurchaseOrderItemsAntallBrukSetFull(Context.PurchaseOrderId, Context.ReceiveType == PurchaseOrderReceiveType.Pakkseddel);
			}
			else
			{
				// Each row's AdjustedQuantity becomes its AntallBruk, whether or not the row is
				// checked.
				foreach (var purchaseOrderItem in Context.PurchaseOrderItems)
				{
					_receptionPurchaseOrderManager.UpdatePurchaseOrderItemAntallBruk(
					purchaseOrderItem.Model.PurchaseOrderItemId,
					purchaseOrderItem.AdjustedQuantity,
					Context.ReceiveType == PurchaseOrderReceiveType.Pakkseddel);
				}
			}
		}

		/// <summary>
		///     Gets the default model to use when the material is not found
		/// </summary>
		/// <param name="purchaseOrderItem"></param>
		private FindMaterialModel GetDefaultFindItem(PurchaseOrderConfirmItemModel purchaseOrderItem)
		{
			// Only the article number, supplier and a VAT rate of -1 are filled in; the rest keeps
			// its default values.
			return new FindMaterialModel
			{
				ArticleNumber = purchaseOrderItem.VareNummer,
				VATRate = -1,
				FK_Supplier = purchaseOrderItem.FR_Grossist
			};
		}

		#endregion

		#region Nested type: NavigationData

		/// <summary>
		/// Navigation input for the screen; PurchaseOrderItems may be null, which makes
		/// UpdatePurchaseOrderItemAntallBruks use full quantities.
		/// </summary>
		public class NavigationData
		{
			public NavigationData(int purchaseOrderId, PurchaseOrderReceiveType receiveType, int orderId, List<PurchaseOrderReceptionMaterialListItemTemplate> purchaseOrderItems)
			{
				PurchaseOrderId = purchaseOrderId;
				ReceiveType = receiveType;
				OrderId = orderId;
				PurchaseOrderItems = purchaseOrderItems;
			}

			/// <summary>
			///     Get/set purchase order id.
			/// </summary>
			public int PurchaseOrderId { get; set; }

			/// <summary>
			///     Get/set PurchaseOrderReceiveType.
			/// </summary>
			public PurchaseOrderReceiveType ReceiveType { get; set; }

			/// <summary>
			///     Get/set order id.
			/// </summary>
			public int OrderId { get; set; }

			/// <summary>
			///     Gets the purchase order items
			/// </summary>
			public List<PurchaseOrderReceptionMaterialListItemTemplate> PurchaseOrderItems { get; set; }
		}

		#endregion

		#region Nested type: ScreenResult

		/// <summary>
		/// Result returned on confirm: true when the reception was complete or the user accepted
		/// completion.
		/// </summary>
		public class ScreenResult
		{
			/// <summary>
			///     Constructor
			/// </summary>
			/// <param name="completeReceiption"></param>
			public ScreenResult(bool completeReceiption)
			{
				CompleteReceiption = completeReceiption;
			}

			public bool CompleteReceiption { get; }
		}

		#endregion

		#region Nested type: DestinationTypeEnum

		/// <summary>
		///     Enumeration of DestinationType
		///     Purchased to own store, purchased to department store or purchased to direct order.
		/// </summary>
		private enum DestinationTypeEnum
		{
			PurchasedToOwnStore,
			PurchasedToDepartmentStore,
			PurchasedToOrder
		}

		#endregion
	}
}

using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorbeVio.Bll.Managers
{
	public class PurchaseOrderSendManager : IPurchaseOrderSendManager
	{
		readonly IMaterialHelperManager _materialHelperManager;
		readonly IPurchaseOrderManager _purchaseOrderManager;
		readonly IStoreUpdateManager _storeUpdateManager;
		readonly ISyncBestillingRepository _syncBestillingRepository;
		readonly ISyncBestillingVareRepository _syncBestillingVareRepository;
		readonly IBestillingVareRepository _bestillingVareRepository;
		readonly IMaterialsRepository _materialsRepository;
		readonly ISettingsManager _settingsManager;
		readonly IOrderRepository _orderRepository;
		readonly ISyncMottakRepository _syncMottakRepository;
		readonly ISyncMottakVareRepository _syncMottakVareRepository;

		WholesalerConnectionModel _wholesaler;

		public PurchaseOrderSendManager(IMaterialHelperManager materialHelperManager,
			IPurchaseOrderManager purchaseOrderManager,
			IStoreUpdateManager storeUpdateManager,
			IOrderRepository orderRepository,
			ISyncBestillingRepository syncBestillingRepository, 
			ISyncBestillingVareRepository syncBestillingVareRepository,
			IBestillingVareRepository bestillingVareRepository,
			IMaterialsRepository materialsRepository,
			ISettingsManager settingsManager,
			ISyncMottakRepository syncMottakRepository,
			ISyncMottakVareRepository syncMottakVareRepository)
		{
			_materialHelperManager = materialHelperManager;
			_purchaseOrderManager = purchaseOrderManager;
			_syncBestillingRepository = syncBestillingRepository;
			_syncBestillingVareRepository = syncBestillingVareRepository;
			_bestillingVareRepository = bestillingVareRepository;
			_materialsRepository = materialsRepository;
			_settingsManager = settingsManager;
			_orderRepository = orderRepository;
			_syncMottakRepository = syncMottakRepository;
			_syncMottakVareRepository = syncMottakVareRepository;
			_storeUpdateManager = storeUpdateManager;
		}

		/// <summary>
		/// Saves the purchase order, including the synchronization data.
		/// The purchase order is either sent to an wholesaler automatically or from an ftp connection.
		/// The telegram is created on the office after synchronization.
		/// </summary>
		/// <param name="purchaseOrderSendModel">The model that's sent from the view for sending.</param>
		/// <returns>Whether or not to use the telegram approval funcionality.</returns>
		public bool SavePurchaseOrderSend(PurchaseOrderSendModel purchaseOrderSendModel)
		{
			// Kept in a field because the private helpers read the wholesaler without taking it as
			// a parameter; it is overwritten on every send.
			_wholesaler = purchaseOrderSendModel.Wholesaler;

			// True only when the wholesaler exists and both auto-update flags are set; this drives
			// the received flags on the order, the sync lines and the receipt creation below.
			bool updateAfterSend = GetUpdateAfterSend(_wholesaler);
			int purchaseOrderId = purchaseOrderSendModel.PurchaseOrderId;

			//Add sent information to purchase order
			PurchaseOrderModel purchaseOrder = SaveUpdatedPurchaseOrder(purchaseOrderId, purchaseOrderSendModel, updateAfterSend);

			// Must run after the order is saved so the sync copy carries the sent date, state and
			// address just set on it.
			int syncBestillingID = CreateSyncPurchaseOrder(purchaseOrder, purchaseOrderSendModel);

			// Sets LinjeNummer on the local lines and saves them, so the receipt lines built later
			// copy the same numbering.
			CreateSyncPurchaseOrderItems(purchaseOrderId, updateAfterSend, syncBestillingID);

			if (updateAfterSend)
			{
				// Both destinations come from the same OrderId, so at most one of the two branches
				// below runs.
				bool purchaseOrderForMaterialManager = purchaseOrder.OrderId.ToDestination() == PurchaseOrderDestination.PurchasedToOrder;
				bool purchaseOrderForStore = purchaseOrder.OrderId.ToDestination() == PurchaseOrderDestination.PurchasedToOwnStore;

				if (purchaseOrderForMaterialManager)
				{
					//Exception way to create materials from "catalog-like" purchase order
					CreateMaterials(purchaseOrder, purchaseOrderSendModel);
				}
				else if (purchaseOrderForStore)  //other than purchase order created by pending telegram of type toOwnStore
				{
					//update office store
					BestillingVare[] purchaseOrderItems = _bestillingVareRepository.Get(x => x.IdBestilling == purchaseOrder.IdBestilling);
					// Stock is updated from the local lines before the zero-quantity cleanup
					// further down, so lines with quantity 0 are still passed in here.
					_storeUpdateManager.UpdateStoreFromPurchaseOrder(purchaseOrderItems);
				}

				//Create receipt
				var receivedOrder = CreateReceivedPurchaseOrders(purchaseOrder);

				// Receipt lines are read from the local lines as well, and zero-quantity lines are
				// still present at this point.
				CreateReceivedPurchaseOrderItems(purchaseOrderId, receivedOrder);
			}

			// Removes every line with quantity 0 in the table, not only lines of this purchase
			// order.
			DeletePurchaseOrdersWithZeroQuantity();

			//Update the local purchase order with the selected wholesaler
			if (!purchaseOrderSendModel.IsSendToOffice)
			{
				// Only reached when not sending to office; _wholesaler is dereferenced without a
				// null check here.
				UpdateSupplierOnPurchaseOrders(purchaseOrderId, _wholesaler.WholesalerConnection.FR_Grossist);
			}

			var usePendingTelegram = false;

			// The same condition that sets SentAndFinished in GetUpdatedPurchaseOrder, so the
			// returned flag agrees with the saved state.
			if (purchaseOrderSendModel.IsSendToOffice && _settingsManager.GetSettings().LagerInnstillingerFlags.PurchaseOrderCheckedByOfficialInCharge)
			{
				usePendingTelegram = true;
			}

			return usePendingTelegram;
		}

		public bool GetUpdateAfterSend(WholesalerConnectionModel wholesaler)
		{
			// Both flags are required; AutomaticUpdateAfterSend alone is handled as
			// SentWithAutoUpdate for FTP and does not count as update after send.
			return wholesaler != null && wholesaler.AutomaticUpdateAfterSend && wholesaler.AutomaticUpdateUpdateLocal;
		}

        public void FinalizeOrder(int purchaseOrderId, bool deleteOrder)
        {
            if (deleteOrder)
            {
                _purchaseOrderManager.DeletePurchaseOrder(purchaseOrderId);
            }
        }

		public List<BestillingVare> GetPurchaseOrderItems(int purchaseOrderId)
		{
			return _bestillingVareRepository.Get(x => x.IdBestilling == purchaseOrderId).ToList();
		}

		/// <summary>
		/// Updates the purchase order after send
		/// </summary>
		public PurchaseOrderModel GetUpdatedPurchaseOrder(int purchaseOrderId, PurchaseOrderSendModel purchaseOrderSendModel, bool updateAfterSend)
		{
			// Keeps a wholesaler already set by SavePurchaseOrderSend, so callers that use this
			// method on its own still get one.
			if (_wholesaler == null)
			{
				_wholesaler = purchaseOrderSendModel.Wholesaler;
			}

			PurchaseOrderModel purchaseOrder = _purchaseOrderManager.GetPurchaseOrder(purchaseOrderId);

			purchaseOrder.BestilltDato = DateTime.Now;
			// Falls back to today's date when no delivery date is set.
			purchaseOrder.LevDato = purchaseOrderSendModel.DeliveryDate.IsValueSet() ? purchaseOrderSendModel.DeliveryDate : DateTime.Now.Date;
			purchaseOrder.PakkseddelMottatt = 0;
			// Office sends leave the supplier name empty; every other path needs a non-null
			// _wholesaler.
			purchaseOrder.LevGrossist = purchaseOrderSendModel.IsSendToOffice ? string.Empty : _wholesaler.Name;

			//Check if send to office and the settings for "Order official in charge" is checked
			if (purchaseOrderSendModel.IsSendToOffice && _settingsManager.GetSettings().LagerInnstillingerFlags.PurchaseOrderCheckedByOfficialInCharge)
			{
				// Checked first, so an office send with this setting always becomes
				// SentAndFinished whatever the sending method is.
				purchaseOrder.Sent = PurchaseOrderSentState.SentAndFinished;
			}
			else if (!purchaseOrderSendModel.IsSendToOffice && purchaseOrderSendModel.SendingMethod == SendMethodType.Ftp && _wholesaler.AutomaticUpdateAfterSend && !_wholesaler.AutomaticUpdateUpdateLocal)
			{
				purchaseOrder.Sent = PurchaseOrderSentState.SentWithAutoUpdate;
			}
			else
			{
				purchaseOrder.Sent = PurchaseOrderSentState.Sent;
			}

			//Send method: via sync when sent to the office, else the method the user picked
			purchaseOrder.SendMethod = purchaseOrderSendModel.IsSendToOffice
				? SendMethodType.OfficeViaSync //Mottaker
				: purchaseOrderSendModel.SendingMethod;

			purchaseOrder.LevMerkes = purchaseOrderSendModel.LabelMarking;

			//set message to the message in the delivery view and if pickup order add a message about it in the method "GetDeliveryViewModel"
			purchaseOrder.TransportMelding = purchaseOrderSendModel.DeliveryMethod == DeliveryMethodType.WillBeCollected
				? SharedStrings.PurchaseOrderSendDelivery_DeliveryMethod_WillBeCollected + " " + _wholesaler.Name
				: purchaseOrderSendModel.MessageToCarrier;

			//whole string should be appended on the office if the purchase order/telegram is edited later, so only add the last user input
			purchaseOrder.Referanse = string.IsNullOrEmpty(purchaseOrder.Referanse) ? purchaseOrderSendModel.Reference : purchaseOrder.Referanse + Environment.NewLine + purchaseOrderSendModel.Reference;
			// Trim removes the trailing space when StreetNumber is empty, for example "Main St"
			// plus "" gives "Main St".
			purchaseOrder.LevAdr1 = purchaseOrderSendModel.DeliveryAddress != null ? (purchaseOrderSendModel.DeliveryAddress.Address + " " + purchaseOrderSendModel.DeliveryAddress.StreetNumber).Trim() : string.Empty;
			purchaseOrder.LevAdr2 = purchaseOrderSendModel.DeliveryAddress != null ? purchaseOrderSendModel.DeliveryAddress.Address2 : string.Empty;
			purchaseOrder.LevPostNr = purchaseOrderSendModel.DeliveryAddress != null ? purchaseOrderSendModel.DeliveryAddress.PostalCode : string.Empty;
			purchaseOrder.LevPostSted = purchaseOrderSendModel.DeliveryAddress != null ? purchaseOrderSendModel.DeliveryAddress.Town : string.Empty;
			// A picked project wins over the free-text ProjectEdit.
			purchaseOrder.GrossistProsjekt = purchaseOrderSendModel.Project != null ? purchaseOrderSendModel.Project.WholesalerId : purchaseOrderSendModel.ProjectEdit;

			if (updateAfterSend)
			{
				purchaseOrder.AlleMottatt = MottattInfo.AllReceived;//Ugyldig verdi - se MaterialMedOrdre. 
			}

			return purchaseOrder;
		}

		private PurchaseOrderModel SaveUpdatedPurchaseOrder(int purchaseOrderId, PurchaseOrderSendModel purchaseOrderSendModel, bool updateAfterSend)
		{
			PurchaseOrderModel purchaseOrder = GetUpdatedPurchaseOrder(purchaseOrderId, purchaseOrderSendModel, updateAfterSend);

			//Save the changes
			_purchaseOrderManager.SavePurchaseOrder(purchaseOrder);

			return purchaseOrder;
		}

		/// <summary>
		/// Creation of sync (synchronization) purchase order
		/// </summary>
		private int CreateSyncPurchaseOrder(PurchaseOrderModel purchaseOrder, PurchaseOrderSendModel purchaseOrderSendModel)
		{
			//We must have a new id that is negative. We can't have samme IdBestilling as the original purchase order 
			//since the purchase order is an same object
			int id = _syncBestillingRepository.GetNextId();
			// Sync ids stay at -3 or below; for example a next id of 5 or -1 becomes -3, while -7
			// is kept.
			if (id > -3)
			{
				id = -3;//We use the first as a highter number than the created telegrams
			}

			var syncBestilling = new SyncBestilling
			{
				IdBestilling = id,
				IdOrdre = purchaseOrder.OrderId,
				Saksbehandler = purchaseOrder.OfficialInChargeId,
				Sendemetode = (int)purchaseOrder.SendMethod,
				RequestDate = purchaseOrder.BestilltDato,
				FR_Grossist = purchaseOrderSendModel.IsSendToOffice ? 0 : _wholesaler.WholesalerId,
				Sendt = (int)purchaseOrder.Sent,
				Navn = purchaseOrder.Name,
				AlleMottatt = (int)purchaseOrder.AlleMottatt,
				FraBehovMedOrdre = purchaseOrder.FraBehovMedOrdre,
				LevGrossist = purchaseOrder.LevGrossist,
				LevNavn = purchaseOrder.LevNavn,
				LevAdr1 = purchaseOrder.LevAdr1,
				LevAdr2 = purchaseOrder.LevAdr2,
				LevPostNr = purchaseOrder.LevPostNr,
				LevPostSted = purchaseOrder.LevPostSted,
				LevMerkes = purchaseOrder.LevMerkes,
				GrossistProsjekt = purchaseOrder.GrossistProsjekt,
				UnikID = purchaseOrder.UnikID,
				Referanse = purchaseOrder.Referanse,
				Date = purchaseOrder.LevDato,
				TransportMelding = purchaseOrder.TransportMelding,
			};

			_syncBestillingRepository.Create(syncBestilling);

			return id;
		}

		/// <summary>
		/// Creation of sync (synchronization) purchase order items
		/// </summary>
		private void CreateSyncPurchaseOrderItems(int purchaseOrderId, bool updateAfterSend, int syncBestillingID)
		{
			// Create sync purchase order items
			BestillingVare[] items = _bestillingVareRepository.Get(x => x.IdBestilling == purchaseOrderId);

			var syncItems = new List<SyncBestillingVare>();

			var lineNumber = 1;

			foreach (BestillingVare item in items)
			{
				// Lines with quantity 0 are skipped and take no line number, so numbers stay
				// gapless: quantities 2, 0, 5 give lines 1 and 2.
				if (item.Antall == 0) continue; //Only create items where quantity is different from zero (marked for delete)

				item.LinjeNummer = lineNumber;

				var syncItem = new SyncBestillingVare
				{
					IdBestilling = syncBestillingID,
					LinjeNummer = item.LinjeNummer,
					VareNummer = item.VareNummer,
					VareNummer2 = item.VareNummer2,
					VareGruppe = item.VareGruppe,
					Beskrivelse = item.Beskrivelse,
					URL = item.URL,
					FR_Grossist = item.FR_Grossist,
					Antall = item.Antall,
					Pris = item.Pris,
					KostPris = item.KostPris,
					MVASats = item.MVASats,
					BestillingsEnhet = item.BestillingsEnhet,
					Enhet = item.Enhet
				};

				if (updateAfterSend)
				{
					// Copies the ordered quantity as the rest amount and marks the line received.
					syncItem.RestAntall = item.Antall;
					syncItem.Mottatt = 1;
				}

				syncItems.Add(syncItem);
				lineNumber++;
			}

			_syncBestillingVareRepository.CreateAll(syncItems);
			// Saves every local line, including skipped zero lines, whose LinjeNummer is left
			// unchanged.
			_bestillingVareRepository.UpdateAll(items);
		}

		private void CreateMaterials(PurchaseOrderModel purchaseOrder, PurchaseOrderSendModel purchaseOrderSendModel)
		{
			//Create material with ordre - behov med ordre. Each delivery is a "behov"
			//Exception way to create materials from "catalog-like" purchase order
			BestillingVare[] items = _bestillingVareRepository.Get(x => x.IdBestilling == purchaseOrder.IdBestilling);

			var materialsList = new List<Materiell>();

			Settings settings = _settingsManager.GetSettings();

			foreach (BestillingVare item in items)
			{
				//Same as create sent with telegram deleted if antall = 0
				if (item.Antall == 0) continue;

				//If different from wholesaler in store we should fetch some new data but not active wholesalers - just the settings
				FindMaterialModel foundMaterial = _materialHelperManager.FindMaterialInMultipleSources(item.VareNummer, 0, true, false);

				// A new id is fetched for each line while nothing is written until CreateAll
				// below, so this relies on GetNextId giving distinct ids before insert.
				int materialId = _materialsRepository.GetNextId();

				// The line unit wins, then the found material's unit, then the standard localized
				// unit.
				string quantityUnit = !string.IsNullOrEmpty(item.Enhet)
					? item.Enhet
					: foundMaterial.Unit;

				if (string.IsNullOrEmpty(quantityUnit))
				{
					quantityUnit = SharedStrings.StandardQuanityUnit;
				}

				Materiell material = new Materiell
				{
					IdMatr = materialId,
					OrdreNummer = purchaseOrder.OrderId,
					Dato = Dal.Core.DateHelper.ConvertToSqlDateText(DateTime.Now, false),
					IdAns = _settingsManager.GetMachineOwner().Id,
					VareNummer = item.VareNummer,
					FR_Grossist = settings.UsePreferredSupplier ? settings.ForetrukketGrossist : _wholesaler.Id,
					Beskrivelse = !string.IsNullOrEmpty(item.Beskrivelse) ? item.Beskrivelse : foundMaterial.Description,
					Antall = item.Antall,
					Pris = foundMaterial.CustomerPrice != 0 ? foundMaterial.CustomerPrice : item.Pris,
					InnPris = foundMaterial.CostPrice != 0 ? foundMaterial.CostPrice : item.KostPris,
					Enhet = quantityUnit,
					KB1 = purchaseOrderSendModel.Order.StandardGrouping1,
					KB2 = purchaseOrderSendModel.Order.StandardGrouping2,
					Fase = purchaseOrderSendModel.Order.StandardGrouping3,
					Bestilling = 4,//Bestilling sendt til grossist eller lager
					Referanse = purchaseOrder.Referanse,
					MVASats = foundMaterial.VATRate != 0 ? foundMaterial.VATRate : settings.MVASats,
					VareNummer2 = foundMaterial.ArticleNumber2,
					VareGruppe = foundMaterial.ItemGroup
				};

				materialsList.Add(material);
			}

			//Create the materials
			_materialsRepository.CreateAll(materialsList);
			// Marks the order as changed after the materials are written.
			_orderRepository.MarkOrderAsChanged(purchaseOrder.OrderId);
		}

		/// <summary>
		/// Creation of received purchase order (fullført)
		/// </summary>
		private SyncMottak CreateReceivedPurchaseOrders(PurchaseOrderModel purchaseOrder)
		{
			// Unlike the sync order, the receipt id takes the repository's next id without the -3
			// adjustment.
			int id = _syncMottakRepository.GetNextId();

			var receivedOrder = new SyncMottak
			{
				IdBestilling = id,
				IdOrdre = purchaseOrder.OrderId,
				Saksbehandler = purchaseOrder.OfficialInChargeId,
				Sendemetode = (int)purchaseOrder.SendMethod,
				RequestDate = purchaseOrder.BestilltDato,
				Sendt = (int)purchaseOrder.Sent,
				Navn = purchaseOrder.Name,
				AlleMottatt = purchaseOrder.AlleMottatt,
				FraBehovMedOrdre = purchaseOrder.FraBehovMedOrdre,
				LevGrossist = purchaseOrder.LevGrossist,
				LevNavn = purchaseOrder.LevNavn,
				LevAdr1 = purchaseOrder.LevAdr1,
				LevPostNr = purchaseOrder.LevPostNr,
				LevPostSted = purchaseOrder.LevPostSted,
				LevMerkes = purchaseOrder.LevMerkes,
				GrossistProsjekt = purchaseOrder.GrossistProsjekt,
				UnikID = purchaseOrder.UnikID,
				Referanse = purchaseOrder.Referanse,
				Date = purchaseOrder.LevDato,
			};

			_syncMottakRepository.Create(receivedOrder);

			return receivedOrder;
		}

		/// <summary>
		/// Creation of received purchase order items (fullført)
		/// </summary>
		private void CreateReceivedPurchaseOrderItems(int purchaseOrderId, SyncMottak receivedOrder)
		{
			BestillingVare[] items = _bestillingVareRepository.Get(x => x.IdBestilling == purchaseOrderId);
			var receivedOrderItems = new List<SyncMottakVare>();

			foreach (BestillingVare item in items)
			{
				SyncMottakVare receivedOrderItem = new SyncMottakVare
				{
					IdBestilling = receivedOrder.IdBestilling,
					VareNummer = item.VareNummer,
					FR_Grossist = item.FR_Grossist,
					Beskrivelse = item.Beskrivelse,
					Enhet = item.Enhet,
					Pris = item.Pris,
					MVASats = item.MVASats,
					Antall = item.Antall,
					Mottatt = item.Mottatt,
					AntallBruk = item.AntallBruk,
					Lagersted = item.Lagersted,
					RestAntall = item.Antall - item.RestAntall,//We save the rest amount in item.RestAntall since we need some value for the other purchase orders
					BestillingsEnhet = item.BestillingsEnhet,
					VareNummer2 = item.VareNummer2,
					VareGruppe = item.VareGruppe,
					KostPris = item.KostPris,
					URL = item.URL,
					LinjeNummer = item.LinjeNummer,
					AntallPakkseddel = item.AntallPakkseddel,
					OriginalVareNummer = item.OriginalVareNummer,
					ItemAlreadyOnOrder = item.ItemAlreadyOnOrder
				};

				receivedOrderItems.Add(receivedOrderItem);
			}

			_syncMottakVareRepository.CreateAll(receivedOrderItems);
		}

		private void DeletePurchaseOrdersWithZeroQuantity()
		{
			//Delete items with quantity zero(0)
			BestillingVare[] zeroItems = _bestillingVareRepository.Get(x => x.Antall == 0);

			foreach (BestillingVare item in zeroItems)
			{
				// Lines are removed one at a time; an empty result does nothing.
				_bestillingVareRepository.Remove(item);
			}
		}

		private void UpdateSupplierOnPurchaseOrders(int purchaseOrderId, int wholesalerId)
		{
			//Update local items with supplier(wholesaler)
			BestillingVare[] items = _bestillingVareRepository.Get(x => x.IdBestilling == purchaseOrderId);

			foreach (BestillingVare item in items)
			{
				item.FR_Grossist = wholesalerId;
			}

			// Saved even when nothing changed, so every line of the order ends up with the chosen
			// wholesaler id.
			_bestillingVareRepository.UpdateAll(items);
		}

		/// <summary>
		/// Get the wholesaler store default address
		/// </summary>
		public DeliveryAddress GetDefaultDeliveryAddress(WholesalerStoreModel wholesalerStore, WholesalerProjectModel wholesalerProject, OrderModel orderModel)
		{
			// The store address is tried first, then the project, then the order's work location;
			// null when all three are null.
			if (wholesalerStore != null)
			{
				return new DeliveryAddress
				{
					Address = wholesalerStore.Address,
					StreetNumber = wholesalerStore.StreetNumber,
					Address2 = wholesalerStore.Address2,
					PostalCode = wholesalerStore.PostalCode,
					Town = wholesalerStore.Town
				};
			}
			else if (wholesalerProject != null)
			{
				return new DeliveryAddress
				{
					Address = wholesalerProject.Address,
					StreetNumber = wholesalerProject.StreetNumber,
					Address2 = wholesalerProject.Address2,
					PostalCode = wholesalerProject.PostalCode,
					Town = wholesalerProject.Town
				};
			}
			else if (orderModel != null)
			{
				return new DeliveryAddress
				{
					Address = orderModel.WorkLocationAddress,
					StreetNumber = orderModel.WorkLocationStreet,
					Address2 = orderModel.WorkLocationAddress2,
					PostalCode = orderModel.WorkLocationPostalCode,
					Town = orderModel.WorkLocationTown
				};
			}

			return null;
		}
	}
}

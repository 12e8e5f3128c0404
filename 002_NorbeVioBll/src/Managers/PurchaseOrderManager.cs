/*
 * Manages purchase orders and their lines across two stores: ordinary orders
 * (Bestilling/BestillingVare) and packing slips (Pakkseddel/PakkseddelVare), with
 * PurchaseOrderReceiveType choosing the repository pair in each read, update and delete that takes
 * it. A new order gets an id from the repository, a reference from CreateUniquePurchaseId and a
 * date-based name, and SavePurchaseOrder then inserts or updates the header, optionally copying
 * lines from another order. Lines come from material lookups, from a creation model, or from a
 * stock view that produces a store-analysis order. Received orders are mirrored into sync tables
 * matched on UnikID, and stock movements are written as sync records. Shared state lives in the
 * repositories and in the settings, whose purchase order counter advances whenever a numeric
 * reference is built.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace NorbeVio.Bll.Managers
{
    public class PurchaseOrderManager : IPurchaseOrderManager
    {
        /// <summary>
        /// Only the settings manager and the material helper are higher-level services; every other
        /// field is a repository or view over one table, and the class holds no state of its own
        /// between calls.
        /// </summary>
        private readonly ISettingsManager _settingsManager;
        private readonly IPurchaseOrderRepository _purchaseOrderRepository;
        private readonly IPakkseddelRepository _pakkseddelRepository;
        private readonly IPakkseddelVareRepository _pakkseddelVareRepository;
        private readonly IBestillingVareRepository _bestillingVareRepository;
        private readonly IPurchaseOrderShoppingCartRepository _purchaseOrderShoppingCartRepository;
        private readonly IGrossistProsjektRepository _grossistProsjektRepository;
        private readonly IPurchaseOrderItemsListRepository _purchaseOrderItemsListRepository;
        private readonly IPurchaseOrderItemsListStoreRepository _purchaseOrderItemsListStoreRepository;
        private readonly IOwnStoreCreatePurchaseOrderViewRepository _ownStoreCreatePurchaseOrderViewRepository;
        private readonly IAnsatteRepository _ansatteRepository;
        private readonly IMaterialHelperManager _materialHelperManager;
        private readonly ISyncMottakRepository _syncMottakRepository;
        private readonly ISyncMottakVareRepository _syncMottakVareRepository;
        private readonly ISyncLagerEndringRepository _syncLagerEndringRepository;

        /// <summary>
        /// Stores the injected dependencies without checking them; a null argument only surfaces
        /// later, when a method dereferences that field.
        /// </summary>
        public PurchaseOrderManager(ISettingsManager settingsManager,
            IPurchaseOrderRepository purchaseOrderRepository,
            IBestillingVareRepository bestillingVareRepository,
            IPurchaseOrderShoppingCartRepository purchaseOrderShoppingCartRepository,
            IGrossistProsjektRepository grossistProsjektRepository,
            IPurchaseOrderItemsListRepository purchaseOrderItemsListRepository,
            IPurchaseOrderItemsListStoreRepository purchaseOrderItemsListStoreRepository,
            IOwnStoreCreatePurchaseOrderViewRepository ownStoreCreatePurchaseOrderViewRepository,
            IAnsatteRepository ansatteRepository,
            IMaterialHelperManager materialHelperManager,
            IPakkseddelRepository pakkseddelRepository,
            IPakkseddelVareRepository pakkseddelVareRepository,
            ISyncMottakRepository syncMottakRepository,
            ISyncMottakVareRepository syncMottakVareRepository,
            ISyncLagerEndringRepository syncLagerEndringRepository)
        {
            _settingsManager = settingsManager;
            _purchaseOrderRepository = purchaseOrderRepository;
            _pakkseddelRepository = pakkseddelRepository;
            _bestillingVareRepository = bestillingVareRepository;
            _purchaseOrderShoppingCartRepository = purchaseOrderShoppingCartRepository;
            _grossistProsjektRepository = grossistProsjektRepository;
            _purchaseOrderItemsListRepository = purchaseOrderItemsListRepository;
            _purchaseOrderItemsListStoreRepository = purchaseOrderItemsListStoreRepository;
            _ownStoreCreatePurchaseOrderViewRepository = ownStoreCreatePurchaseOrderViewRepository;
            _ansatteRepository = ansatteRepository;
            _materialHelperManager = materialHelperManager;
            _pakkseddelVareRepository = pakkseddelVareRepository;
            _syncMottakRepository = syncMottakRepository;
            _syncMottakVareRepository = syncMottakVareRepository;
            _syncLagerEndringRepository = syncLagerEndringRepository;
        }

        /// <summary>
        /// Always reads from the ordinary order table, regardless of whether the id belongs to a
        /// packing slip; use the overload with a receive type when the source matters.
        /// </summary>
        public PurchaseOrderModel GetPurchaseOrder(int purchaseOrderId)
        {
            return new PurchaseOrderModel(_purchaseOrderRepository.FindById(purchaseOrderId));
        }

        /// <summary>
        /// The same id is looked up in a different table depending on the receive type, so a
        /// packing slip id and an order id are separate number ranges and must be paired with the
        /// right type.
        /// </summary>
        public PurchaseOrderModel GetPurchaseOrder(int purchaseOrderId, PurchaseOrderReceiveType receiveType)
        {
            if (receiveType == PurchaseOrderReceiveType.Pakkseddel)
            {
                return new PurchaseOrderModel(_pakkseddelRepository.FindById(purchaseOrderId));
            }

            return new PurchaseOrderModel(_purchaseOrderRepository.FindById(purchaseOrderId));
        }

        /// <summary>
        /// Both branches return the same model type, so callers can edit lines without knowing the
        /// source; UpdatePurchaseOrderItems maps them back with the same receive type.
        /// </summary>
        public List<PurchaseOrderConfirmItemModel> GetPurchaseOrderItems(int purchaseOrderId, PurchaseOrderReceiveType receiveType)
        {
            if (receiveType == PurchaseOrderReceiveType.Pakkseddel)
                return _pakkseddelVareRepository.Get(item => item.IdBestilling == purchaseOrderId).Select(MapToModel).ToList();

            return _bestillingVareRepository.Get(item => item.IdBestilling == purchaseOrderId).Select(MapToModel).ToList();
        }

        /// <summary>
        /// Finds an unsent store-analysis order by the SendeMetode value 4444 that
        /// CreatePurchaseOrderForStoreAnalysis writes, paired with Sendt 0; returns 0 when none
        /// exists, so 0 means "no open analysis order" to callers.
        /// </summary>
        public int GetPurchaseOrderForStoreAnalysis()
        {
            return _purchaseOrderRepository.FirstOrDefault(item => item.SendeMetode == 4444 && item.Sendt == 0)?.IdBestilling ?? 0;
        }

        /// <summary>
        /// The packing slip line key ID_PakkseddelVare is carried in IdBestillingVare, so the model
        /// has one id field for both sources and GetPakkseddelVare can restore it on the way back.
        /// </summary>
        private PurchaseOrderConfirmItemModel MapToModel(PakkseddelVare entity)
        {
            return new PurchaseOrderConfirmItemModel
            {
                IdBestillingVare = entity.ID_PakkseddelVare,
                IdBestilling = entity.IdBestilling,
                VareNummer = entity.VareNummer,
                FR_Grossist = entity.FR_Grossist,
                Beskrivelse = entity.Beskrivelse,
                Enhet = entity.Enhet,
                Pris = entity.Pris,
                MVASats = entity.MVASats,
                Antall = entity.Antall,
                Mottatt = entity.Mottatt,
                AntallBruk = entity.AntallBruk,
                Lagersted = entity.Lagersted,
                RestAntall = entity.RestAntall,
                BestillingsEnhet = entity.BestillingsEnhet,
                VareNummer2 = entity.VareNummer2,
                VareGruppe = entity.VareGruppe,
                KostPris = entity.KostPris,
                URL = entity.URL,
                LinjeNummer = entity.LinjeNummer,
                AntallPakkseddel = entity.AntallPakkseddel,
                OriginalVareNummer = entity.OriginalVareNummer,
                ItemAlreadyOnOrder = entity.ItemAlreadyOnOrder
            };
        }

        /// <summary>
        /// Inverse of the PakkseddelVare mapping: IdBestillingVare returns to ID_PakkseddelVare,
        /// keeping the row key so UpdateAll can target the existing packing slip lines.
        /// </summary>
        private PakkseddelVare GetPakkseddelVare(PurchaseOrderConfirmItemModel entity)
        {
            return new PakkseddelVare
            {
                ID_PakkseddelVare = entity.IdBestillingVare,
                IdBestilling = entity.IdBestilling,
                VareNummer = entity.VareNummer,
                FR_Grossist = entity.FR_Grossist,
                Beskrivelse = entity.Beskrivelse,
                Enhet = entity.Enhet,
                Pris = entity.Pris,
                MVASats = entity.MVASats,
                Antall = entity.Antall,
                Mottatt = entity.Mottatt,
                AntallBruk = entity.AntallBruk,
                Lagersted = entity.Lagersted,
                RestAntall = entity.RestAntall,
                BestillingsEnhet = entity.BestillingsEnhet,
                VareNummer2 = entity.VareNummer2,
                VareGruppe = entity.VareGruppe,
                KostPris = entity.KostPris,
                URL = entity.URL,
                LinjeNummer = entity.LinjeNummer,
                AntallPakkseddel = entity.AntallPakkseddel,
                OriginalVareNummer = entity.OriginalVareNummer,
                ItemAlreadyOnOrder = entity.ItemAlreadyOnOrder
            };
        }

        /// <summary>
        /// Field-for-field copy of an order line, including its own IdBestillingVare, so the model
        /// round-trips through GetBestillingVare to the same row.
        /// </summary>
        private PurchaseOrderConfirmItemModel MapToModel(BestillingVare entity)
        {
            return new PurchaseOrderConfirmItemModel
            {
                IdBestillingVare = entity.IdBestillingVare,
                IdBestilling = entity.IdBestilling,
                VareNummer = entity.VareNummer,
                FR_Grossist = entity.FR_Grossist,
                Beskrivelse = entity.Beskrivelse,
                Enhet = entity.Enhet,
                Pris = entity.Pris,
                MVASats = entity.MVASats,
                Antall = entity.Antall,
                Mottatt = entity.Mottatt,
                AntallBruk = entity.AntallBruk,
                Lagersted = entity.Lagersted,
                RestAntall = entity.RestAntall,
                BestillingsEnhet = entity.BestillingsEnhet,
                VareNummer2 = entity.VareNummer2,
                VareGruppe = entity.VareGruppe,
                KostPris = entity.KostPris,
                URL = entity.URL,
                LinjeNummer = entity.LinjeNummer,
                AntallPakkseddel = entity.AntallPakkseddel,
                OriginalVareNummer = entity.OriginalVareNummer,
                ItemAlreadyOnOrder = entity.ItemAlreadyOnOrder
            };
        }

        /// <summary>
        /// Rebuilds an order line entity from the model with the same key; used by
        /// UpdatePurchaseOrderItems to write edited lines back.
        /// </summary>
        private BestillingVare GetBestillingVare(PurchaseOrderConfirmItemModel entity)
        {
            return new BestillingVare
            {
                IdBestillingVare = entity.IdBestillingVare,
                IdBestilling = entity.IdBestilling,
                VareNummer = entity.VareNummer,
                FR_Grossist = entity.FR_Grossist,
                Beskrivelse = entity.Beskrivelse,
                Enhet = entity.Enhet,
                Pris = entity.Pris,
                MVASats = entity.MVASats,
                Antall = entity.Antall,
                Mottatt = entity.Mottatt,
                AntallBruk = entity.AntallBruk,
                Lagersted = entity.Lagersted,
                RestAntall = entity.RestAntall,
                BestillingsEnhet = entity.BestillingsEnhet,
                VareNummer2 = entity.VareNummer2,
                VareGruppe = entity.VareGruppe,
                KostPris = entity.KostPris,
                URL = entity.URL,
                LinjeNummer = entity.LinjeNummer,
                AntallPakkseddel = entity.AntallPakkseddel,
                OriginalVareNummer = entity.OriginalVareNummer,
                ItemAlreadyOnOrder = entity.ItemAlreadyOnOrder
            };
        }

        /// <summary>
        /// An empty list makes no repository call at all; otherwise every model is converted and
        /// passed to UpdateAll for the table matching the receive type, so mixing packing slip
        /// lines with order lines in one call would write them to the wrong table.
        /// </summary>
        public void UpdatePurchaseOrderItems(List<PurchaseOrderConfirmItemModel> items, PurchaseOrderReceiveType receiveType)
        {
            if (items.Count > 0)
            {
                if (receiveType == PurchaseOrderReceiveType.Pakkseddel)
                    _pakkseddelVareRepository.UpdateAll(items.Select(GetPakkseddelVare));
                else
                    _bestillingVareRepository.UpdateAll(items.Select(GetBestillingVare));
            }
        }

        /// <summary>
        /// The partial-receipt check itself lives in the chosen repository; this method only routes
        /// by receive type.
        /// </summary>
        public bool IsPartialReceiption(int purchaseOrderId, PurchaseOrderReceiveType receiveType)
        {
            if (receiveType == PurchaseOrderReceiveType.Pakkseddel)
            {
                return _pakkseddelVareRepository.IsPartialReceiption(purchaseOrderId);
            }

            return _bestillingVareRepository.IsPartialReceiption(purchaseOrderId);
        }

        /// <summary>
        /// Users with a store read from the store variant of the list view; both views map to the
        /// same item model through the overloads below.
        /// </summary>
        public List<PurchaseOrderItemsListItemModel> GetPurchaseOrderItemsListItems(int purchaseOrderId, bool userHasStore)
        {
            if (userHasStore)
                return _purchaseOrderItemsListStoreRepository.Get(p => p.IdBestilling == purchaseOrderId).Select(MapToModel).ToList();

            return _purchaseOrderItemsListRepository.Get(p => p.IdBestilling == purchaseOrderId).Select(MapToModel).ToList();
        }

        /// <summary>
        /// Loads the line by its own id, overwrites only the ordered quantity and saves it; other
        /// quantities such as AntallBruk or RestAntall are left unchanged.
        /// </summary>
        public void UpdatePurchaseOrderItemListItemValue(int id, double value)
        {
            var item = _bestillingVareRepository.FindById(id);
            item.Antall = value;

            _bestillingVareRepository.Update(item);
        }

        /// <summary>
        /// Reloads the line and passes that same loaded entity to Create, so the copy carries every
        /// field of the source line, including its order id.
        /// </summary>
        public void CopyPurchaseOrderListItem(int id)
        {
            var listItem = _bestillingVareRepository.FindById(id);

            _bestillingVareRepository.Create(listItem);
        }

        /// <summary>
        /// Looks up the line first because the repository's Remove takes an entity rather than an
        /// id.
        /// </summary>
        public void DeletePurchaseOrderListItem(int id)
        {
            var listItem = _bestillingVareRepository.FindById(id);

            _bestillingVareRepository.Remove(listItem);
        }

        /// <summary>
        /// Amount is display text: the quantity, a space, then the unit text from
        /// TextFormatters.GetMaterialUnitForUI, while Antall keeps the raw number for editing.
        /// </summary>
        private PurchaseOrderItemsListItemModel MapToModel(VPurchaseOrderItemsListStore entity)
        {
            return new PurchaseOrderItemsListItemModel
            {
                Id = entity.IdBestillingVare,
                ItemNumber = entity.VareNummer,
                Description = entity.Beskrivelse,
                StoreName = entity.GrossistNavn,
                Amount = $"{entity.Antall} {TextFormatters.GetMaterialUnitForUI(entity.Enhet, false)}",
                Antall = entity.Antall,
                Lagersted = entity.Lagersted,
                StockLevel = entity.StockLevel,
                IdSupplier = entity.FR_Grossist
            };
        }

        /// <summary>
        /// Same mapping as the store variant; the two view types share these field names but not a
        /// common type, hence the duplicate overload.
        /// </summary>
        private PurchaseOrderItemsListItemModel MapToModel(VPurchaseOrderItemsList entity)
        {
            return new PurchaseOrderItemsListItemModel
            {
                Id = entity.IdBestillingVare,
                ItemNumber = entity.VareNummer,
                Description = entity.Beskrivelse,
                StoreName = entity.GrossistNavn,
                Amount = $"{entity.Antall} {TextFormatters.GetMaterialUnitForUI(entity.Enhet, false)}",
                Antall = entity.Antall,
                Lagersted = entity.Lagersted,
                StockLevel = entity.StockLevel,
                IdSupplier = entity.FR_Grossist
            };
        }

        /// <summary>
        /// Builds a name from today's short day-month date and the localized purchase order label,
        /// then appends 2, 3, and so on until no existing order has that name. For example, with
        /// one order already named after today, the loop tries the base name, finds it taken, and
        /// returns the base name followed by 2.
        /// </summary>
        public string CreateNewPurchaseOrderName()
        {
            string baseName = $"{DateTimeExtensions.ToShortDayMonthFormat(DateTime.Today)} {SharedStrings.Purchase_Order_Si}";
            string newName = baseName;
            // Each loop pass checks the repository once, so many same-day orders mean as many
            // lookups as there are taken names.
            int counter = 2; /* Don't start from 1, since it is the second item that has number with it */

            while (_purchaseOrderRepository.FirstOrDefault(item => item.Navn == newName) != null)
            {
                newName = $"{baseName}{counter++}";
            }

            return newName;
        }

        /// <summary>
        /// The id comes from the repository before the row exists, so two callers could receive the
        /// same value if they create orders at the same time.
        /// </summary>
        public int GetNewPurchaseOrderId()
        {
            return _purchaseOrderRepository.GetNextId();
        }

        /// <summary>
        /// Inserts or updates depending on whether a header with this IdBestilling exists. Lines
        /// are only copied from purchaseOrderIdForCopy when a new header is being inserted, so
        /// passing a copy id while updating an existing order does nothing.
        /// </summary>
        public void SavePurchaseOrder(PurchaseOrderModel model, int purchaseOrderIdForCopy = 0)
        {
            var entity = MapToEntity(model);
            if (_purchaseOrderRepository.Any(p => p.IdBestilling == entity.IdBestilling))
            {
                _purchaseOrderRepository.Update(entity);
            }
            else
            {
                if (purchaseOrderIdForCopy != 0)
                {
                    // Copied lines take the new order id and reset Mottatt, AntallBruk, RestAntall
                    // and LinjeNummer to 0, so the copy starts unreceived; quantities, prices,
                    // supplier and storage place are kept.
                    var bestillingVares = _bestillingVareRepository.Get(b => b.IdBestilling == purchaseOrderIdForCopy).Select(item => new BestillingVare
                    {
                        IdBestilling = entity.IdBestilling,
                        VareNummer = item.VareNummer,
                        FR_Grossist = item.FR_Grossist,
                        Beskrivelse = item.Beskrivelse,
                        Enhet = item.Enhet,
                        Pris = item.Pris,
                        MVASats = item.MVASats,
                        Antall = item.Antall,
                        Mottatt = 0,
                        AntallBruk = 0,
                        Lagersted = item.Lagersted,
                        RestAntall = 0,
                        BestillingsEnhet = item.BestillingsEnhet,
                        VareNummer2 = item.VareNummer2,
                        VareGruppe = item.VareGruppe,
                        KostPris = item.KostPris,
                        URL = item.URL,
                        LinjeNummer = 0,
                        AntallPakkseddel = item.AntallPakkseddel,
                        OriginalVareNummer = item.OriginalVareNummer,
                        ItemAlreadyOnOrder = item.ItemAlreadyOnOrder
                    });
                    // The copied lines are written before the header is created.
                    _bestillingVareRepository.CreateAll(bestillingVares);
                }

                _purchaseOrderRepository.Create(entity);
            }
        }

        /// <summary>
        /// Assembles a new unsent, unreceived order tied to the given order and employee. Because
        /// GetNewPurchaseOrderId supplies a fresh id, SavePurchaseOrder takes its insert path.
        /// Calling CreateUniquePurchaseId here may advance the settings counter.
        /// </summary>
        public int AddPurchaseOrderToOrder(int orderId, int employeeId)
        {
            PurchaseOrderModel model = new PurchaseOrderModel();

            model.IdBestilling = GetNewPurchaseOrderId();
            model.Sent = PurchaseOrderSentState.NotSent;
            model.AlleMottatt = MottattInfo.NeitherSendtNorMottatt;
            model.UnikID = CreateUniquePurchaseId();
            model.Name = CreateNewPurchaseOrderName();
            model.OrderId = orderId;
            model.OfficialInChargeId = employeeId;

            SavePurchaseOrder(model);

            return model.IdBestilling;
        }

        /// <summary>
        /// Looks up the article in the material sources and uses it to fill fields the caller did
        /// not give. VAT falls back from the item's own rate to the material's rate to the settings
        /// default, and purchasing unit from the item's value to the material's to 1. Without a
        /// material match, unit, group and URL become empty and both prices 0.
        /// </summary>
        public void CreatePurchaseOrderItem(PurchaseOrderItemModel purchaseOrderItem)
        {
            var materialData = _materialHelperManager.FindMaterialInMultipleSources(purchaseOrderItem.ArticleNumber, purchaseOrderItem.SupplierId, true, false);

            var item = new BestillingVare
            {
                IdBestilling = purchaseOrderItem.PurchaseOrderId,
                VareNummer = purchaseOrderItem.ArticleNumber,
                Beskrivelse = purchaseOrderItem.Description,
                Antall = purchaseOrderItem.Quantity,
                AntallBruk = 0,
                MVASats = purchaseOrderItem.VATRate > 0 ? purchaseOrderItem.VATRate : materialData != null ? materialData.VATRate : _settingsManager.GetSettings().MVASats,
                FR_Grossist = purchaseOrderItem.SupplierId,
                BestillingsEnhet = purchaseOrderItem.PurchasingUnit > 0 ? purchaseOrderItem.PurchasingUnit : materialData != null ? materialData.PurchasingUnit : 1,
                Enhet = materialData != null ? materialData.Unit : "",
                Pris = materialData != null ? materialData.CustomerPrice : 0,
                KostPris = materialData != null ? materialData.CostPrice : 0,
                VareNummer2 = materialData != null ? materialData.ArticleNumber2 : "",
                VareGruppe = materialData != null ? materialData.ItemGroup : "",
                URL = materialData != null ? materialData.URL : ""
            };

            // Storage place is only set from a found material; otherwise Lagersted keeps its
            // entity default.
            if (materialData != null)
            {
                item.Lagersted = (int)materialData.StorePlacement;
            }

            _bestillingVareRepository.Create(item);
        }

        /// <summary>
        /// Creates one order line per material in the model. A positive SupplierId on the model
        /// overrides each item's supplier, and a positive QuantityMultiplier scales each quantity:
        /// Quantity 3 with multiplier 4 gives Antall 12, while multiplier 0 leaves it at 3.
        /// </summary>
        public void SavePurchaseOrderItems(MaterialsCreationModel creationModel)
        {
            foreach (var info in creationModel.MaterialInfoItems)
            {
                var item = new BestillingVare
                {
                    IdBestilling = creationModel.PurchaseOrderId,
                    VareNummer = info.ArticleNumber,
                    FR_Grossist = creationModel.SupplierId > 0 ? creationModel.SupplierId : info.SupplierId,
                    Beskrivelse = info.Description,
                    Enhet = info.Unit,
                    Pris = info.Price,
                    Antall = info.Quantity * (creationModel.QuantityMultiplier > 0 ? creationModel.QuantityMultiplier : 1),
                    MVASats = info.VATRate,
                    BestillingsEnhet = info.PurchaseOrderUnit,
                    VareNummer2 = info.ArticleNumber2,
                    VareGruppe = info.ItemGroup,
                    KostPris = info.CostPrice,
                    URL = info.URL,
                    ItemAlreadyOnOrder = creationModel.ItemAlreadyOnOrder
                };
                // The in-use quantity starts equal to the ordered quantity, after the multiplier
                // has been applied.
                item.AntallBruk = item.Antall;

                // The lookup uses the supplier chosen above, so an overridden supplier changes
                // which storage place is found.
                var findMaterialModel = _materialHelperManager.FindMaterialInMultipleSources(item.VareNummer, item.FR_Grossist, true, false);
                if (findMaterialModel != null)
                {
                    item.Lagersted = (int)findMaterialModel.StorePlacement;
                }

                _bestillingVareRepository.Create(item);
            }
        }

        /// <summary>
        /// Converts enum fields to ints and replaces null strings with empty strings for the
        /// delivery address, project, reference and transport fields, so the stored header has no
        /// null text in those columns.
        /// </summary>
        private Bestilling MapToEntity(PurchaseOrderModel model)
        {
            return new Bestilling
            {
                IdBestilling = model.IdBestilling,
                Navn = model.Name,
                IdOrdre = model.OrderId,
                SendeMetode = (int)model.SendMethod,
                Sendt = (int)model.Sent,
                Saksbehandler = model.OfficialInChargeId,
                AlleMottatt = model.AlleMottatt,
                UnikID = model.UnikID,
                RequestDate = model.BestilltDato,
                FraBehovMedOrdre = model.FraBehovMedOrdre,
                LevGrossist = model.LevGrossist ?? string.Empty,
                LevNavn = model.LevNavn ?? string.Empty,
                LevAdr1 = model.LevAdr1 ?? string.Empty,
                LevPostNr = model.LevPostNr ?? string.Empty,
                LevPostSted = model.LevPostSted ?? string.Empty,
                LevMerkes = model.LevMerkes ?? string.Empty,
                GrossistProsjekt = model.GrossistProsjekt ?? string.Empty,
                Referanse = model.Referanse ?? string.Empty,
                Date = model.LevDato,
                PakkseddelMottatt = model.PakkseddelMottatt,
                TransportMelding = model.TransportMelding ?? string.Empty,
                LevAdr2 = model.LevAdr2 ?? string.Empty
            };
        }

        /// <summary>
        /// Returns null when the order has no shopping cart row.
        /// </summary>
        public PurchaseOrderShoppingCart GetPurchaseOrderShoppingCart(int purchaseOrderId)
        {
            return _purchaseOrderShoppingCartRepository.FirstOrDefault(p => p.IdBestilling == purchaseOrderId);
        }

        /// <summary>
        /// Only the first match is used; when the repository returns nothing the method returns
        /// null instead of an empty model.
        /// </summary>
        public WholesalerProjectModel GetWholesalerProject(string wholesalerProjectId, string connectionInfoName)
        {
            var wholesalerProject = _grossistProsjektRepository.GetGrossistProsjekt(wholesalerProjectId, connectionInfoName).FirstOrDefault();
            if (wholesalerProject == null)
            {
                return null;
            }

            return new WholesalerProjectModel(wholesalerProject);
        }

        /// <summary>
        /// Returns the repository's integer result as is; its meaning is decided by the repository.
        /// </summary>
        public int IsPurchaseOrderValidForSend(int purchaseOrderId)
        {
            return _purchaseOrderRepository.IsPurchaseOrderValidForSend(purchaseOrderId);
        }

        /// <summary>
        /// Removes every line of the order one by one before removing the header.
        /// </summary>
        public void DeletePurchaseOrder(int purchaseOrderId)
        {
            var purchase = _purchaseOrderRepository.FindById(purchaseOrderId);

            foreach (var item in _bestillingVareRepository.Get(i => i.IdBestilling == purchaseOrderId))
            {
                _bestillingVareRepository.Remove(item);
            }

            _purchaseOrderRepository.Remove(purchase);
        }

        /// <summary>
        /// Packing slips are deleted the same way, lines first then header; any other receive type
        /// goes to the ordinary order delete.
        /// </summary>
        public void DeletePurchaseOrder(int purchaseOrderId, PurchaseOrderReceiveType receiveType)
        {
            if (receiveType == PurchaseOrderReceiveType.Pakkseddel)
            {
                var purchase = _pakkseddelRepository.FindById(purchaseOrderId);

                foreach (var item in _pakkseddelVareRepository.Get(i => i.IdBestilling == purchaseOrderId))
                {
                    _pakkseddelVareRepository.Remove(item);
                }

                _pakkseddelRepository.Remove(purchase);
            }
            else
            {
                DeletePurchaseOrder(purchaseOrderId);
            }
        }

        public string CreateUniquePurchaseId()
        {
            var settings = _settingsManager.GetSettings();

            var stockSettings = _settingsManager.GetStockSettings();

            string retVal = string.Empty;

            if (stockSettings.UseNumericPurchaseOrderNumber)
            {
                // Each match yields a source character and a digit count; text between tokens is
                // not copied into the result.
                var regex = Regex.Matches(settings.NumeriskFormat, @"(?<source>\@|\%|\#)(?<lenght>\d+)");

                foreach (Match match in regex)
                {
                    string source = match.Groups["source"].Value;
                    int lenght = Convert.ToInt32(match.Groups["lenght"].Value);

                    switch (source)
                    {
                        case "@":
                            // Takes the employee's back-system id from the settings' IdAns, cut or
                            // zero-padded to the token length.
                            retVal += FitLenght(_ansatteRepository.FindById(settings.IdAns).IdBaksystem, lenght);
                            break;
                        case "$":
                            retVal += FitLenght(settings.IdAns.ToString(), lenght);
                            break;
                        case "%":
                            // Consumes and persists the next counter value from the settings.
                            retVal += FitLenght(GetCounterPart(lenght, settings), lenght);
                            break;
                    }
                }
            }
            else
            {
                // Each time part is split into values below 50, so each fits one code character:
                // minute 37 gives 0 then 37, and millisecond 823 gives 16 then 23. The client id
                // is reduced modulo 50 for the same reason.
                var time = DateTime.Now;

                retVal += GetCharByCode(settings.IdKl % 50);
                retVal += GetCharByCode(time.Month);
                retVal += GetCharByCode(time.Day);
                retVal += GetCharByCode(time.Hour);
                retVal += GetCharByCode(time.Minute / 50);
                retVal += GetCharByCode(time.Minute % 50);
                retVal += GetCharByCode(time.Second / 50);
                retVal += GetCharByCode(time.Second % 50);
                retVal += GetCharByCode(time.Millisecond / 50);
                retVal += GetCharByCode(time.Millisecond % 50);
            }

            return retVal;
        }

        /// <summary>
        /// Maps 0 to 25 to 'A' to 'Z' and 26 and above to lowercase starting at 'b': 0 gives 'A'
        /// (65), 25 gives 'Z' (90), 26 gives 'b' (98), and 49 gives 'y' (121). All values passed in
        /// by CreateUniquePurchaseId lie between 0 and 49.
        /// </summary>
        private char GetCharByCode(int code)
        {
            int intCode;

            if (code < 26)
            {
                intCode = 65 + code;
            }
            else
            {
                intCode = 97 + (code - 25);
            }

            if (intCode > 90 && intCode < 97)
            {
                intCode = 212 - intCode;
            }

            return (char)intCode;
        }

        /// <summary>
        /// The largest value that fits is the token length in nines: length 4 gives 9999. A counter
        /// above that wraps to 0 and is then raised to 1, as is any counter at or below 0, so the
        /// returned value is at least 1.
        /// </summary>
        private string GetCounterPart(int lenght, Settings settings)
        {
            int counter = settings.PurchaseOrderCounter;
            int maxValue = Convert.ToInt32("9".PadLeft(lenght, '9'));

            if (counter > maxValue)
            {
                counter = 0;
            }

            if (counter <= 0)
            {
                counter = 1;
            }

            // The stored counter is increased and saved on each call, even if the reference is
            // never used, so numbers are consumed rather than reserved.
            settings.PurchaseOrderCounter++;
            _settingsManager.UpdateSettings(settings);

            return FitLenght(counter.ToString(), lenght);
        }

        /// <summary>
        /// Longer values keep their leftmost characters and shorter ones are zero-padded on the
        /// left: "12345" with length 3 gives "123", and "7" with length 4 gives "0007".
        /// </summary>
        private string FitLenght(string value, int lenght)
        {
            if (value.Length >= lenght)
            {
                return value.Substring(0, lenght);
            }

            return value.PadLeft(lenght, '0');
        }

        /// <summary>
        /// Creates a bare store-analysis header marked with SendeMetode 4444 and handled by the
        /// employee in the settings, named with today's short date and the purchase order label.
        /// Unlike CreateNewPurchaseOrderName, this name is not checked for duplicates.
        /// </summary>
        public int CreatePurchaseOrderForStoreAnalysis()
        {
            var purchaseOrder = new Bestilling
            {
                IdBestilling = GetNewPurchaseOrderId(),
                UnikID = CreateUniquePurchaseId(),
                SendeMetode = 4444,
                Navn = DateHelper.GetShortDateString(DateTime.Now) + " " + SharedStrings.Purchase_Order_Si,
                Saksbehandler = _settingsManager.GetSettings().IdAns
            };

            _purchaseOrderRepository.Create(purchaseOrder);

            return purchaseOrder.IdBestilling;
        }

        /// <summary>
        /// Returns false and creates nothing when the stock view has no rows; otherwise it makes
        /// one store-analysis order and adds every view row to it as a line, then returns true.
        /// </summary>
        public bool CreatePurchaseOrderFromStore()
        {
            var itemsForPurchaseOrder = _ownStoreCreatePurchaseOrderViewRepository.Get().ToList();

            if (itemsForPurchaseOrder.Any())
            {
                var purchaseOrderId = CreatePurchaseOrderForStoreAnalysis();

                // Every line is placed at Lagersted 1. When the purchasing unit is positive, the
                // quantity is Math.Ceiling of the count divided by the unit, times the unit, so it
                // lands on a multiple of the unit; a zero or negative unit keeps the raw count.
                var purchaseOrderItems = itemsForPurchaseOrder.Select(item => new BestillingVare
                {
                    IdBestilling = purchaseOrderId,
                    FR_Grossist = item.FR_Grossist,
                    Lagersted = 1,
                    VareNummer = item.VareNummer,
                    Beskrivelse = item.Beskrivelse,
                    Enhet = item.Enhet,
                    Pris = item.Pris,
                    MVASats = item.MVASats,
                    Antall = item.BestillingsEnhet <= 0
                        ? item.ItemCountToPurchase
                        : Math.Ceiling(item.ItemCountToPurchase / item.BestillingsEnhet) * item.BestillingsEnhet,
                    Mottatt = 0,
                    AntallBruk = 0,
                    RestAntall = 0,
                    BestillingsEnhet = item.BestillingsEnhet,
                    VareNummer2 = item.VareNummer2,
                    VareGruppe = item.VareGruppe,
                    KostPris = item.KostPris,
                    URL = item.URL,
                    LinjeNummer = 0
                });

                // The header already exists at this point, since
                // CreatePurchaseOrderForStoreAnalysis wrote it above.
                _bestillingVareRepository.CreateAll(purchaseOrderItems);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Loads the header from the table matching the receive type, overwrites only its received
        /// flag, and saves it.
        /// </summary>
        public void UpdateAllReceivedFlag(int purchaseOrderId, PurchaseOrderReceiveType receiveType, MottattInfo receivedInfo)
        {
            if (receiveType == PurchaseOrderReceiveType.Pakkseddel)
            {
                var purchaseOrder = _pakkseddelRepository.FindById(purchaseOrderId);
                purchaseOrder.AlleMottatt = receivedInfo;
                _pakkseddelRepository.Update(purchaseOrder);
            }
            else
            {
                var purchaseOrder = _purchaseOrderRepository.FindById(purchaseOrderId);
                purchaseOrder.AlleMottatt = receivedInfo;
                _purchaseOrderRepository.Update(purchaseOrder);
            }
        }

        /// <summary>
        /// Mirrors the order into the sync tables, matched on UnikID. An existing sync header is
        /// refreshed and its lines are deleted; otherwise a new header is created with its own id.
        /// Either way, the sync lines are then rebuilt from purchaseOrderItems under the sync
        /// header's id, so they always reflect the passed list, not earlier contents.
        /// </summary>
        public void UpdateSyncMottak(PurchaseOrderModel purchaseOrder, List<PurchaseOrderConfirmItemModel> purchaseOrderItems)
        {
            var syncMottak = _syncMottakRepository.FirstOrDefault(entity => entity.UnikID == purchaseOrder.UnikID);
            if (syncMottak != null)
            {
                CopyPurchaseOrderToSyncMottak(purchaseOrder, syncMottak);

                // Set after the copy because CopyPurchaseOrderToSyncMottak writes BestilltDato
                // into RequestDate; the sync record ends up holding the time of this call.
                syncMottak.RequestDate = DateTime.Now;
                _syncMottakRepository.Update(syncMottak);

                _syncMottakVareRepository.RemoveAllByPurchaseOrderId(syncMottak.IdBestilling);
            }
            else
            {
                syncMottak = CreateSyncMottak(purchaseOrder);

                syncMottak.RequestDate = DateTime.Now;
                _syncMottakRepository.Create(syncMottak);
            }

            _syncMottakVareRepository.CreateAll(ConvertBestillingVaresToSyncMottakVares(purchaseOrderItems, syncMottak.IdBestilling));
        }

        /// <summary>
        /// Copies the header fields shared by both paths; the id, Bestilling, TransportMelding and
        /// LevAdr2 are not touched, so an existing sync row keeps its own values for those.
        /// </summary>
        private void CopyPurchaseOrderToSyncMottak(PurchaseOrderModel purchaseOrder, SyncMottak syncMottak)
        {
            syncMottak.IdOrdre = purchaseOrder.OrderId;
            syncMottak.Saksbehandler = purchaseOrder.OfficialInChargeId;
            syncMottak.Sendemetode = (int)purchaseOrder.SendMethod;
            syncMottak.RequestDate = purchaseOrder.BestilltDato;
            syncMottak.Sendt = (int)purchaseOrder.Sent;
            syncMottak.Navn = purchaseOrder.Name;
            syncMottak.AlleMottatt = purchaseOrder.AlleMottatt;
            syncMottak.FraBehovMedOrdre = purchaseOrder.FraBehovMedOrdre;
            syncMottak.LevGrossist = purchaseOrder.LevGrossist;
            syncMottak.LevNavn = purchaseOrder.LevNavn;
            syncMottak.LevAdr1 = purchaseOrder.LevAdr1;
            syncMottak.LevPostNr = purchaseOrder.LevPostNr;
            syncMottak.LevPostSted = purchaseOrder.LevPostSted;
            syncMottak.LevMerkes = purchaseOrder.LevMerkes;
            syncMottak.GrossistProsjekt = purchaseOrder.GrossistProsjekt;
            syncMottak.UnikID = purchaseOrder.UnikID;
            syncMottak.Referanse = purchaseOrder.Referanse;
            syncMottak.Date = purchaseOrder.LevDato;
        }

        /// <summary>
        /// Fills the fields that the copy leaves out with empty values and draws a new sync id,
        /// then copies the shared header fields.
        /// </summary>
        private SyncMottak CreateSyncMottak(PurchaseOrderModel purchaseOrder)
        {
            var syncMottak = new SyncMottak();

            syncMottak.IdBestilling = _syncMottakRepository.GetSyncMottakId();
            syncMottak.Bestilling = new byte[0];
            syncMottak.TransportMelding = string.Empty;
            syncMottak.LevAdr2 = string.Empty;

            CopyPurchaseOrderToSyncMottak(purchaseOrder, syncMottak);

            return syncMottak;
        }

        /// <summary>
        /// Copies each model line under the sync header id. RestAntall is stored as Antall minus
        /// the model's RestAntall: ordered 10 with RestAntall 4 gives 6.
        /// </summary>
        private List<SyncMottakVare> ConvertBestillingVaresToSyncMottakVares(List<PurchaseOrderConfirmItemModel> purchaseOrderItems, int syncMottakId)
        {
            return purchaseOrderItems.Select(item => new SyncMottakVare
            {
                IdBestilling = syncMottakId,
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
                RestAntall = item.Antall - item.RestAntall,
                BestillingsEnhet = item.BestillingsEnhet,
                VareNummer2 = item.VareNummer2,
                VareGruppe = item.VareGruppe,
                KostPris = item.KostPris,
                URL = item.URL,
                LinjeNummer = item.LinjeNummer,
                AntallPakkseddel = item.AntallPakkseddel,
                OriginalVareNummer = item.OriginalVareNummer,
                ItemAlreadyOnOrder = item.ItemAlreadyOnOrder
            }).ToList();
        }

        /// <summary>
        /// Does nothing for a null item. Otherwise it writes one stock-change record for the given
        /// store and type, using AntallBruk as the stock quantity and dropping any fraction from
        /// the purchasing unit in the int conversion.
        /// </summary>
        public void CreateStoreMovement(PurchaseOrderConfirmItemModel item, int storeId, int type)
        {
            if (item != null)
            {
                var syncEndring = new SyncLagerEndring
                {
                    Type = type,
                    VareNummer = item.VareNummer,
                    FR_Grossist = item.FR_Grossist,
                    Beskrivelse = item.Beskrivelse,
                    Enhet = item.Enhet,
                    Pris = item.Pris,
                    MVASats = item.MVASats,
                    Beholdning = item.AntallBruk,
                    BestillingsEnhet = (int)item.BestillingsEnhet,
                    FR_Lager = storeId,
                    VareNummer2 = item.VareNummer2,
                    VareGruppe = item.VareGruppe,
                    URL = item.URL
                };

                _syncLagerEndringRepository.Create(syncEndring);
            }
        }
    }
}

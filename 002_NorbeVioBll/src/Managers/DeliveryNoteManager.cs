/*
 * Turns an accepted supplier delivery note into local records and keeps the supplier server's list
 * of notes in step. AcceptReceipt always writes one SyncBestilling header and its
 * SyncBestillingVare lines. It then adds the items in one of three ways, chosen by the note type
 * or an order number on the note: as Materiell rows on an order, as a store update, or as purchase
 * SyncLagerEndring rows against the Hovedlager store. It may also build a Plukkliste need list,
 * and it ends by starting the note's deletion on the server. A failed deletion is queued in shared
 * preferences, and GetDeliveryNotes retries queued deletions before it fetches the current list.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Services.SupplierRemote;
using NorbeVio.Core.Logging;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Enums;

namespace NorbeVio.Bll.Managers
{
    public class DeliveryNoteManager : IDeliveryNoteManager
    {
        private readonly ISettingsManager _settingsManager;
        private readonly ILagerRepository _lagerRepository;
        private readonly IPlukklisteRepository _plukklisteRepository;
        /// <summary>
        /// Format for a regex that finds the escaped base name and captures whatever follows it as
        /// the index group, used to number duplicate need list names.
        /// </summary>
        private const string DuplicatedNameRegexFormat = "{0}(?<index>.*)";
        private readonly ISharedPreferences _sharedPreferences;
        private readonly ISyncBestillingRepository _syncBestillingRepository;
        private readonly ISyncBestillingVareRepository _syncBestillingVareRepository;
        private readonly IOrderRepository _orderRepository;
        private readonly IPrislisteRepository _prislisteRepository;
        private readonly IMaterialsRepository _materialsRepository;
        private readonly IMaterialHelperManager _materialHelperManager;
        private readonly IPlukkvareRepository _plukkvareRepository;
        private readonly SupplierClientFactory _supplierClientFactory;
        private readonly IStoreUpdateManager _storeUpdateManager;
        private readonly ISyncLagerEndringRepository _syncLagerEndringRepository;
        /// <summary>
        /// Unit written on need list rows when neither the delivery note nor the material lookup
        /// supplies one.
        /// </summary>
        private const string _quantityTag = "qty";

        public DeliveryNoteManager(ISettingsManager settingsManager, ILagerRepository lagerRepository,
            IPlukklisteRepository plukklisteRepository, ISharedPreferences sharedPreferences,
            ISyncBestillingRepository syncBestillingRepository, ISyncBestillingVareRepository syncBestillingVareRepository,
            IOrderRepository orderRepository,
            IPrislisteRepository prislisteRepository, IMaterialsRepository materialsRepository,
            IMaterialHelperManager materialHelperHelperManager,
            IPlukkvareRepository plukkvareRepository,
            SupplierClientFactory supplierClientFactory, IStoreUpdateManager storeUpdateManager,
            ISyncLagerEndringRepository syncLagerEndringRepository)
        {
            _settingsManager = settingsManager;
            _lagerRepository = lagerRepository;
            _plukklisteRepository = plukklisteRepository;
            _sharedPreferences = sharedPreferences;
            _syncBestillingRepository = syncBestillingRepository;
            _syncBestillingVareRepository = syncBestillingVareRepository;
            _orderRepository = orderRepository;
            _prislisteRepository = prislisteRepository;
            _materialsRepository = materialsRepository;
            _materialHelperManager = materialHelperHelperManager;
            _plukkvareRepository = plukkvareRepository;
            _supplierClientFactory = supplierClientFactory;
            _storeUpdateManager = storeUpdateManager;
            _syncLagerEndringRepository = syncLagerEndringRepository;
        }

        public string GenerateNeedListName(bool isDeparmentStore)
        {
            // The Hovedlager setting is used when isDeparmentStore is true, otherwise LagerNr; an
            // unknown store number gives an empty store name, which leaves a trailing space after
            // the date.
            var storeNumber = isDeparmentStore ? _settingsManager.GetSettings().Hovedlager : _settingsManager.GetSettings().LagerNr;
            var store = _lagerRepository.FirstOrDefault(lager => lager.LagerNr == storeNumber);
            var storeName = store?.LagerNavn ?? string.Empty;
            string generatedNeedListName = $"{DateHelper.GetShortDateString(DateTime.Today)} {storeName}";
            // Contains rather than equality, so numbered copies such as "base 2" are found as well
            // as the bare base name, along with any name that merely includes the base text.
            var needLists = _plukklisteRepository.Get(plukkliste => plukkliste.Navn.Contains(generatedNeedListName)).ToList();
            var duplicatedNameRegex = new Regex(string.Format(DuplicatedNameRegexFormat, Regex.Escape(generatedNeedListName)));
            // The text after the base name is parsed as an integer; int.TryParse accepts the
            // leading space in " 2", while the bare name (empty suffix) or a non-numeric suffix
            // counts as 0. DefaultIfEmpty keeps Max from throwing when no list matched.
            int nameCount = needLists.Select(name => int.TryParse(duplicatedNameRegex.Match(name.Navn).Groups["index"].Value, out int index) ? index : 0).DefaultIfEmpty().Max();
            // Example: only "base" exists gives a maximum of 0, raised to 1, so " 2" is appended;
            // "base" and "base 2" give " 3"; with no existing lists, no suffix is appended at all.
            string count = needLists.Count == 0 ? "" : $" {Math.Max(nameCount, 1) + 1}";
            return generatedNeedListName + count;
        }

        /// <summary>
        /// Deletions queued after earlier failures get another attempt before the supplier's
        /// current note list is fetched and returned.
        /// </summary>
        public async Task<ICollection<DeliveryNoteRef>> GetDeliveryNotes(int connectionInfoId)
        {
            var supplierClient = _supplierClientFactory.CreateForDeliveryNotes(connectionInfoId);

            // Names queued by DeleteDeliveryNoteOnServer after a failed deletion on the server.
            var deliveryNotesNames = _sharedPreferences.GetDeliveryNotesPendingRemoval(connectionInfoId).ToList();
            foreach (var deliveryNoteName in deliveryNotesNames)
            {
                try { await supplierClient.DeleteDeliveryNote(deliveryNoteName, connectionInfoId); }
                catch (Exception ex)
                {
                    // A failure is only logged, so one note that cannot be deleted does not stop
                    // the listing.
                    Logger.Warning(ex);
                }
            }

            return await supplierClient.GetDeliveryNotesAsync();
        }

        /// <summary>
        /// The sync header id is reserved and both sync records are written before the branch, so
        /// they exist for every note type, even one that matches no branch; with null Items only
        /// the header is written. Returns the chosen branch's result, or false when no branch
        /// matches.
        /// </summary>
        public bool AcceptReceipt(AcceptReceiptModel acceptReceiptModel)
        {
            bool isAnyMaterialAddedToOrder = false;

            var bestillingId = _syncBestillingRepository.GetNextId();
            var orderId = acceptReceiptModel.OrderId;
            var orderEntity = _orderRepository.GetOrder(orderId);
            var currentDateTime = DateTime.Now;
            var supplierId = acceptReceiptModel.SupplierId;
            var reference = acceptReceiptModel.Reference;
            var items = acceptReceiptModel.Model?.Items;

            CreateSyncBestillingRecord(bestillingId, orderId, orderEntity, currentDateTime, supplierId, reference);
            CreateSyncBestellingVareRecords(items, supplierId, bestillingId);

            // An order number on the note sends it down the order path whatever its
            // DeliveryNoteType says.
            if (acceptReceiptModel.DeliveryNoteType == DeliveryNoteType.Order ||
                (acceptReceiptModel.Model?.HasOrderNumber ?? false))
            {
                isAnyMaterialAddedToOrder = AddMaterialsToOrder(items, supplierId, acceptReceiptModel.Grouping1, acceptReceiptModel.Grouping2, acceptReceiptModel.Grouping3, reference, acceptReceiptModel.Model?.WholesalerId ?? string.Empty, acceptReceiptModel.Model?.WholesalerReference ?? string.Empty, orderId, currentDateTime);
                // Remembers this order as the last one used and flags it as changed.
                _sharedPreferences.OrderListLastUsedOrderId = orderId;

                _orderRepository.MarkOrderAsChanged(orderId);
            }
            else if (acceptReceiptModel.DeliveryNoteType == DeliveryNoteType.OwnStore)
            {
                isAnyMaterialAddedToOrder = AddMaterialsToOwnStore(items, supplierId, currentDateTime);
            }
            else if (acceptReceiptModel.DeliveryNoteType == DeliveryNoteType.DepartmentStore)
            {
                isAnyMaterialAddedToOrder = AddMaterialsToDepartmentStore(items, supplierId, currentDateTime);
            }

            // Built independently of the branch above, from the same items.
            if (acceptReceiptModel.CreateNeedList)
            {
                CreateNeedList(items, acceptReceiptModel.NeedListName, reference, supplierId);
            }

            // Runs last and is not awaited, so AcceptReceipt returns before the server deletion
            // finishes; a failure ends up in the pending-removal queue.
            DeleteDeliveryNoteOnServer(acceptReceiptModel.DeliveryNoteName, acceptReceiptModel.SupplierConnectionId);

            return isAnyMaterialAddedToOrder;
        }

        /// <summary>
        /// The Plukkliste header is written before its rows, so a list is created even when every
        /// row has a zero amount; a null item list creates nothing.
        /// </summary>
        private void CreateNeedList(IEnumerable<DeliveryNoteItem> deliveryNoteItems, string needListName, string reference, int supplierId)
        {
            if (deliveryNoteItems is null)
                return;

            var planListK = new Plukkliste
            {
                IdPlukk = _plukklisteRepository.GetNextId(),
                Navn = needListName,
                Referanse = reference
            };
            _plukklisteRepository.Create(planListK);

            var planListRef = new List<Plukkvare>();

            // Row ids count down from the repository's next id: with a next id of 100 and three
            // kept rows, they get 100, 99 and 98.
            var id = _plukkvareRepository.GetNextId();
            foreach (var row in deliveryNoteItems)
            {
                if (row.Amount == 0) continue;

                var findMaterialResponse = _materialHelperManager.FindMaterialInMultipleSources(row.ItemNumber, supplierId, true, false);

                // Unit falls back from the note's unit to the looked-up unit and then to "qty";
                // price becomes 0 when the lookup finds nothing, and purchase unit becomes 1 when
                // the lookup finds nothing or gives a non-positive unit.
                var model = new Plukkvare
                {
                    IdPlukkvare = id,
                    IdPlukk = planListK.IdPlukk,
                    VareNummer = row.ItemNumber,
                    FR_Grossist = supplierId,
                    Beskrivelse = row.Description,
                    Enhet = string.IsNullOrEmpty(row.MeasurementUnit) ? (string.IsNullOrEmpty(findMaterialResponse?.Unit) ? _quantityTag : findMaterialResponse.Unit) : row.MeasurementUnit,
                    Pris = findMaterialResponse?.CustomerPrice ?? 0,
                    BestillingsEnhet = findMaterialResponse != null && findMaterialResponse.PurchasingUnit > 0 ? findMaterialResponse.PurchasingUnit : 1,
                    Varenummer2 = findMaterialResponse?.ArticleNumber2 ?? "",
                    Varegruppe = findMaterialResponse?.ItemGroup ?? "",
                    URL = findMaterialResponse?.URL ?? "",
                    Antall = row.Amount
                };

                planListRef.Add(model);
                id--;
            }
            // Every row is saved in one CreateAll call after the loop.
            _plukkvareRepository.CreateAll(planListRef);
        }

        /// <summary>
        /// Writes one Purchase SyncLagerEndring per non-null item against the Hovedlager store;
        /// zero amounts are not skipped here. Returns true for any non-null list, even an empty
        /// one.
        /// </summary>
        private bool AddMaterialsToDepartmentStore(IEnumerable<DeliveryNoteItem> deliveryNoteItems, int supplierId, DateTime currentDateTime)
        {
            if (deliveryNoteItems is null)
                return false;

            foreach (var deliveryNoteItem in deliveryNoteItems)
            {
                if (deliveryNoteItem is null)
                    continue;

                var row = new SyncLagerEndring();
                row.Type = (int)StoreChangeType.Purchase;
                row.VareNummer = deliveryNoteItem.ItemNumber;
                row.FR_Grossist = supplierId;
                row.Beskrivelse = deliveryNoteItem.Description;
                row.Beholdning = deliveryNoteItem.Amount;
                row.MVASats = deliveryNoteItem.Vat;
                row.BestillingsEnhet = (int) deliveryNoteItem.OrderUnit;
                row.FR_Lager = _settingsManager.GetSettings().Hovedlager;

                var findMaterialResponse = _materialHelperManager.FindMaterialInMultipleSources(deliveryNoteItem.ItemNumber, supplierId, false, true);

                // An unknown material is still recorded, carrying only the note's own values.
                if (findMaterialResponse is null) //when there is no record for this material in database
                {
                    _syncLagerEndringRepository.Create(row);
                    continue;
                }

                // Looked-up values replace the note's values only when present, so an empty
                // database field never blanks out data taken from the note.
                if (!string.IsNullOrEmpty(findMaterialResponse.ArticleNumber2))
                {
                    row.VareNummer2 = findMaterialResponse.ArticleNumber2;
                }

                if (!string.IsNullOrEmpty(findMaterialResponse.Description))
                {
                    row.Beskrivelse = findMaterialResponse.Description;
                }

                if (!string.IsNullOrEmpty(findMaterialResponse.Unit))
                {
                    row.Enhet = findMaterialResponse.Unit;
                }

                // The VAT rate is overridden only when the material has a non-zero rate that
                // differs from the MVASats setting; otherwise the note's Vat stays.
                if (findMaterialResponse.VATRate != 0 && (findMaterialResponse.VATRate != _settingsManager.GetSettings().MVASats))
                {
                    row.MVASats = findMaterialResponse.VATRate;
                }

                // Once a material is found, price and cost always come from the lookup, even when
                // they are zero.
                row.Pris = findMaterialResponse.CustomerPrice;
                row.KostPris = findMaterialResponse.CostPrice;

                _syncLagerEndringRepository.Create(row);
            }

            return true;
        }

        /// <summary>
        /// Hands the whole list, zero amounts included, to the store update manager; returns true
        /// whenever the list is non-null.
        /// </summary>
        private bool AddMaterialsToOwnStore(IEnumerable<DeliveryNoteItem> deliveryNoteItems, int supplierId, DateTime currentDateTime)
        {
            if (deliveryNoteItems != null)
            {
                _storeUpdateManager.UpdateStoreFromPurchaseOrder(deliveryNoteItems, supplierId);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only if at least one item had a non-zero amount; a null list, or one with
        /// only zero amounts, returns false.
        /// </summary>
        private bool AddMaterialsToOrder(IEnumerable<DeliveryNoteItem> deliveryNoteItems, int supplierId, 
                                        string grouping1, string grouping2, string grouping3, 
                                        string reference, string wholesalerId, string wholesalerReference, int orderId, DateTime currentDateTime)
        {
            bool isAnyMaterialAddedToOrder = false;

            if (deliveryNoteItems != null)
            {
                var materiellRef = new List<Materiell>();

                // Ids count down from the next id, as in CreateNeedList.
                var id = _materialsRepository.GetNextId();
                foreach (var row in deliveryNoteItems)
                {
                    if (row.Amount == 0) continue;

                    var findMaterialResponse = _materialHelperManager.FindMaterialInMultipleSources(row.ItemNumber, supplierId, true, false);

                    // A missing or zero VAT rate from the lookup falls back to the MVASats setting
                    // when the row is built.
                    var vatRate = findMaterialResponse?.VATRate ?? 0;
                    // Unlike need list rows, the unit comes only from the note, with no lookup
                    // fallback. Bestilling is stamped as ArchivedData, and the three groupings go
                    // to KB1, KB2 and Fase.
                    var materialModel = new Materiell
                    {
                        IdMatr = id,
                        OrdreNummer = orderId,
                        DatoDate = currentDateTime,
                        IdAns = _settingsManager.GetSettings().IdAns,
                        VareNummer = row.ItemNumber,
                        FR_Grossist = supplierId,
                        Beskrivelse = row.Description,
                        Antall = row.Amount,
                        Enhet = row.MeasurementUnit,
                        Pris = findMaterialResponse?.CustomerPrice ?? 0,
                        InnPris = findMaterialResponse?.CostPrice ?? 0,
                        KB1 = grouping1,
                        KB2 = grouping2,
                        Fase = grouping3,
                        Bestilling = (int)PurchaseOrderType.ArchivedData,
                        Referanse = reference,
                        MVASats = vatRate > 0 ? vatRate : _settingsManager.GetSettings().MVASats,
                        VareNummer2 = findMaterialResponse?.ArticleNumber2 ?? "",
                        VareGruppe = findMaterialResponse?.ItemGroup ?? "",
                        BestillingGrossistID = wholesalerId,
                        BestillingID = wholesalerReference,
                        BestillingLinjeNummer = row.LineNumber
                    };
                    materiellRef.Add(materialModel);
                    id--;

                    isAnyMaterialAddedToOrder = true;
                }

                // Every row is saved in one CreateAll call, including when the list is empty.
                _materialsRepository.CreateAll(materiellRef);
            }

            return isAnyMaterialAddedToOrder;
        }

        private void CreateSyncBestellingVareRecords(IEnumerable<DeliveryNoteItem> deliveryNoteItems, int supplierId, int bestellingId)
        {
            if (deliveryNoteItems != null)
            {
                var syncBestillingVareRef = new List<SyncBestillingVare>();

                var rowNumber = 1;
                foreach (var row in deliveryNoteItems)
                {
                    if (row.Amount == 0) continue;

                    // Takes the repository's first price list row for the item that is either
                    // supplier-neutral (FR_Grossist 0) or this supplier's, with no preference
                    // between the two. With no match, price and cost default to 0 and the texts to
                    // empty.
                    var model = _prislisteRepository.FirstOrDefault(prisliste => prisliste.VareNummer == row.ItemNumber && (prisliste.FR_Grossist == 0 || prisliste.FR_Grossist == supplierId));
                    // MVASats is the fixed value -1 on every line, and a non-positive OrderUnit
                    // becomes 1.
                    var syncOrderProduct = new SyncBestillingVare
                    {
                        IdBestilling = bestellingId,
                        VareNummer = row.ItemNumber,
                        FR_Grossist = supplierId,
                        Beskrivelse = row.Description,
                        Enhet = row.MeasurementUnit,
                        Pris = model?.Pris ?? 0,
                        MVASats = -1,
                        Antall = row.Amount,
                        BestillingsEnhet = row.OrderUnit > 0 ? row.OrderUnit : 1,
                        VareNummer2 = model?.VareNummer2 ?? string.Empty,
                        VareGruppe = model?.Varegruppe ?? string.Empty,
                        KostPris = model?.KostPris ?? 0,
                        LinjeNummer = rowNumber
                    };
                    syncBestillingVareRef.Add(syncOrderProduct);
                    rowNumber++;
                }

                _syncBestillingVareRepository.CreateAll(syncBestillingVareRef);
            }
        }

        /// <summary>
        /// The reference fills LevNavn, Referanse and UnikID alike; Sendt and AlleMottatt are 1 and
        /// Bestilling is an empty byte array. Saksbehandler is read from orderEntity only when
        /// orderId is non-zero; order id 0 gives 0.
        /// </summary>
        private void CreateSyncBestillingRecord(int bestillingId, int orderId, Ordre orderEntity, DateTime currentDateTime, int supplierId, string reference)
        {
            var syncOrder = new SyncBestilling
            {
                IdBestilling = bestillingId,
                IdOrdre = orderId,
                Saksbehandler = orderId == 0 ? 0 : orderEntity.Saksbehandler,
                Sendemetode = (int)SyncOrderType.Parecompare,
                RequestDate = currentDateTime,
                Bestilling = new byte[0],
                FR_Grossist = supplierId,
                Sendt = 1,
                AlleMottatt = 1,
                FraBehovMedOrdre = 0,
                LevNavn = reference,
                Referanse = reference,
                UnikID = reference
            };
            _syncBestillingRepository.Create(syncOrder);
        }

        /// <summary>
        /// An exception from CreateForDeliveryNotes is outside the try and reaches AcceptReceipt
        /// after all records have been written.
        /// </summary>
        private void DeleteDeliveryNoteOnServer(string deliveryNoteName, int supplierConnectionId)
        {
            var supplierClient = _supplierClientFactory.CreateForDeliveryNotes(supplierConnectionId);
            try
            {
                // The continuation runs only if the returned task faults: it logs the
                // AggregateException and queues the name for GetDeliveryNotes to retry. The catch
                // covers DeleteDeliveryNote throwing before it returns a task.
                supplierClient.DeleteDeliveryNote(deliveryNoteName, supplierConnectionId)
                    .ContinueWith(task =>
                    {
                        Logger.Warning(task.Exception);
                        _sharedPreferences.AddDeliveryNotePendingRemoval(supplierConnectionId, deliveryNoteName);
                    }, TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception ex)
            {
                Logger.Warning(ex);
                _sharedPreferences.AddDeliveryNotePendingRemoval(supplierConnectionId, deliveryNoteName);
            }
        }
    }
}

/*
 * Keeps the own-store stock records (`EgetLager`) in step with material usage, store movements and
 * received purchase orders. Each public entry point turns its input into `Materiell` rows,
 * negating received quantities so that `GetDeltaQuantity` turns them into a positive stock change.
 * `UpdateUserStore` then applies that change to the record for the user's configured store
 * (`LagerNr`). Along the way it can show a low-stock toast, carry count state forward, add lines
 * to the store-analysis purchase order when automatic ordering is on, and queue a sync store
 * movement. Settings are read again from `_settingsManager` on each use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Navigation;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Managers
{
    public class StoreUpdateManager : IStoreUpdateManager
    {
        /// <summary>
        /// Own-store records keyed by article number and supplier; `UpdateUserStore` reads,
        /// creates, updates and removes them.
        /// </summary>
        private readonly IEgetLagerRepository _egetLagerRepository;
        /// <summary>
        /// Store table, used here only to find the user's store and its `IgnoreSupplierInOwnStore`
        /// flag.
        /// </summary>
        private readonly ILagerRepository _storeRepository;
        private readonly IMaterialHelperManager _materialHelperManager;
        private readonly ISyncStoreChangeManager _syncStoreChangeManager;
        private readonly IPurchaseOrderManager _purchaseOrderManager;
        private readonly ISettingsManager _settingsManager;
        private readonly IBestillingVareRepository _bestillingVareRepository;
        private readonly IDialogService _dialogService;

        public StoreUpdateManager(ISettingsManager settingsManager,
            IEgetLagerRepository egetLagerRepository,
            ILagerRepository storeRepository,
            IMaterialHelperManager materialHelperManager,
            ISyncStoreChangeManager syncStoreChangeManager,
            IPurchaseOrderManager purchaseOrderManager,
            IBestillingVareRepository bestillingVareRepository,
            IDialogService dialogService)
        {
            _settingsManager = settingsManager;
            _egetLagerRepository = egetLagerRepository;
            _storeRepository = storeRepository;
            _materialHelperManager = materialHelperManager;
            _syncStoreChangeManager = syncStoreChangeManager;
            _purchaseOrderManager = purchaseOrderManager;
            _bestillingVareRepository = bestillingVareRepository;
            _dialogService = dialogService;
        }

        /// <summary>
        /// Each movement quantity is negated, so a movement of 5 becomes `Antall` −5 and, through
        /// `GetDeltaQuantity`, a stock change of +5. No sync movement or toast is produced, and the
        /// articles are not looked up in other sources as in the purchase-order paths.
        /// </summary>
        public void UpdateStoreFromStoreMovements(IEnumerable<PurchaseOrderItemModel> storeMovements)
        {
            List<Materiell> movements = storeMovements.Select(x => new Materiell
            {
                VareNummer = x.ArticleNumber,
                Beskrivelse = x.Description,
                FR_Grossist = x.SupplierId,
                Antall = -x.Quantity,
                MVASats = x.VATRate,
                LagerNr = _settingsManager.GetSettings().LagerNr
            }).ToList();

            foreach (Materiell movement in movements)
            {
                UpdateStoreFromNewMaterial(movement, false, false);
            }
        }

        /// <summary>
        /// Builds one `Materiell` per delivery-note line, tagged with the given supplier and the
        /// user's store, negating each amount so received goods raise stock. It then hands the list
        /// to the private overload for lookup and booking.
        /// </summary>
        public void UpdateStoreFromPurchaseOrder(IEnumerable<DeliveryNoteItem> deliveryNoteItems, int supplierId)
        {
            List<Materiell> materialEntities = deliveryNoteItems.Select(
                                                                    x => new Materiell
                                                                    {
                                                                        VareNummer = x.ItemNumber,
                                                                        Beskrivelse = x.Description,
                                                                        FR_Grossist = supplierId,
                                                                        Antall = -x.Amount,
                                                                        MVASats = x.Vat,
                                                                        Enhet = x.MeasurementUnit,
                                                                        LagerNr = _settingsManager.GetSettings().LagerNr
                                                                    })
                                                                .ToList();

            UpdateStoreFromPurchaseOrder(materialEntities);
        }

        /// <summary>
        /// Like the delivery-note overload, but also copies price and cost price from the order
        /// lines; the private overload may still replace these with looked-up values.
        /// </summary>
        public void UpdateStoreFromPurchaseOrder(IEnumerable<BestillingVare> purchaseOrderItems)
        {
            List<Materiell> materialEntities = purchaseOrderItems.Select(
                                                x => new Materiell()
                                                {
                                                    VareNummer = x.VareNummer,
                                                    VareNummer2 = x.VareNummer2,
                                                    Beskrivelse = x.Beskrivelse,
                                                    FR_Grossist = x.FR_Grossist,
                                                    Antall = -x.Antall,
                                                    MVASats = x.MVASats,
                                                    Enhet = x.Enhet,
                                                    Pris = x.Pris,
                                                    InnPris = x.KostPris,
                                                    LagerNr = _settingsManager.GetSettings().LagerNr,
                                                })
                                            .ToList();

            UpdateStoreFromPurchaseOrder(materialEntities);
        }

        /// <summary>
        /// Books a single confirmed order line by its negated `AntallBruk` and queues a sync
        /// movement. Unlike the list overloads, it neither looks the article up elsewhere nor skips
        /// a zero quantity; a zero simply yields no change.
        /// </summary>
        public void UpdateStoreFromPurchaseOrder(PurchaseOrderConfirmItemModel purchaseOrderItem)
        {
            Materiell materialEntity = new Materiell
            {
                VareNummer = purchaseOrderItem.VareNummer,
                Antall = -purchaseOrderItem.AntallBruk,
                FR_Grossist = purchaseOrderItem.FR_Grossist,
                Enhet = purchaseOrderItem.Enhet,
                VareNummer2 = purchaseOrderItem.VareNummer2,
                Pris = purchaseOrderItem.Pris,
                InnPris = purchaseOrderItem.KostPris,
                Beskrivelse = purchaseOrderItem.Beskrivelse,
                MVASats = purchaseOrderItem.MVASats,
                LagerNr = _settingsManager.GetSettings().LagerNr
            };

            UpdateStoreFromNewMaterial(materialEntity, true, false);
        }

        /// <summary>
        /// A null list is ignored, and lines with zero quantity are skipped before the lookup
        /// because they cannot change stock.
        /// </summary>
        private void UpdateStoreFromPurchaseOrder(List<Materiell> materialEntities)
        {
            if (materialEntities == null)
            {
                return;
            }

            foreach (Materiell materialEntity in materialEntities)
            {
                if (materialEntity.Antall != 0)
                {
                    // When the article is found by number and supplier, its text, unit and VAT
                    // replace the line's values if they are set, and its prices are taken as
                    // found.
                    FindMaterialModel foundMaterialModel = _materialHelperManager.FindMaterialInMultipleSources(materialEntity.VareNummer, materialEntity.FR_Grossist, true, false);

                    if (foundMaterialModel != null)
                    {
                        if (!string.IsNullOrEmpty(foundMaterialModel.ArticleNumber2))
                        {
                            materialEntity.VareNummer2 = foundMaterialModel.ArticleNumber2;
                        }

                        if (!string.IsNullOrEmpty(foundMaterialModel.Description))
                        {
                            materialEntity.Beskrivelse = foundMaterialModel.Description;
                        }

                        if (!string.IsNullOrEmpty(foundMaterialModel.Unit))
                        {
                            materialEntity.Enhet = foundMaterialModel.Unit;
                        }

                        // A found VAT rate is used only when it is nonzero and differs from the
                        // default rate in settings. For example, with a default of 25, a found
                        // rate of 15 gives 15, while a found 25 or 0 leaves the line's own rate.
                        if (foundMaterialModel.VATRate != 0 && foundMaterialModel.VATRate != _settingsManager.GetSettings().MVASats)
                        {
                            materialEntity.MVASats = foundMaterialModel.VATRate;
                        }

                        materialEntity.Pris = foundMaterialModel.CustomerPrice;
                        materialEntity.InnPris = foundMaterialModel.CostPrice;
                        materialEntity.VareNummer2 = foundMaterialModel.ArticleNumber2;
                    }

                    // Each line is booked separately, with a sync movement and no toast.
                    UpdateStoreFromNewMaterial(materialEntity, true, false);
                }
            }
        }

        /// <summary>
        /// Pending quantity held on a delta store, planned minus used, counted only when
        /// `deltaStore` is set and is the user's store. For example, planned 10 and used 7 in the
        /// own store give 3; another store or 0 gives 0.
        /// </summary>
        private double GetDelta(double planned, double used, int deltaStore)
        {
            if (deltaStore == 0 || deltaStore != _settingsManager.GetSettings().LagerNr)
            {
                return 0;
            }

            return planned - used;
        }

        /// <summary>
        /// Returns how much the user's store stock changes for a created or edited material line,
        /// comparing current values with previous ones (all zero for a new line). A positive result
        /// adds to stock and a negative one removes from it.
        /// </summary>
        private double GetDeltaQuantity(Materiell materialEntity, double previousAmount, int previousStore, double previousPlannedQuantity, int previousDeltaStore)
        {
            if (materialEntity == null)
            {
                return 0;
            }

            Settings settings = _settingsManager.GetSettings();
            // Delta-store mode applies when a planned quantity exists and either settings take
            // stock from planned quantities or the line is ERP-picked and unused material requires
            // a store. In that mode the planned quantity drives the store change, and the unused
            // rest is tracked through `GetDelta`.
            bool useDeltaStore =
            (
                materialEntity.PlannedQuantity != 0 &&
                (
                    settings.MaterialUpdateStockFromPlannedQuantity ||
                    (materialEntity.ErpPicked && _settingsManager.GetSettings().RequireStoreForNotUsedMaterials)
                )
            );

            // Only changes that touch the user's own store count: either the line's current or its
            // previous store (or delta store) must be that store.
            bool isDeltaStoreChanging = useDeltaStore && (materialEntity.FR_DeltaStore == settings.LagerNr || previousDeltaStore == settings.LagerNr);
            bool isStoreChanging = materialEntity.LagerNr == settings.LagerNr || previousStore == settings.LagerNr;


            // No change is made without the store licence flag, without a configured store number,
            // for miscellaneous items, or when neither store side involves the user's store.
            if
            (
                (settings.LisensInfo & License.LisensFlags.HPCLager) != License.LisensFlags.HPCLager ||
                settings.LagerNr < 1 ||
                _materialHelperManager.IsMiscellaneousItem(materialEntity.VareNummer) ||
                (!isStoreChanging && !isDeltaStoreChanging)
            )
            {
                return 0;
            }
               
            double deltaQuantity = 0;

            if (isStoreChanging)
            {
                double newAmount = useDeltaStore ? materialEntity.PlannedQuantity : materialEntity.Antall;
                double previousStoreAmount = useDeltaStore ? previousPlannedQuantity : previousAmount;

                // Same store before and after gives the difference. For example, previous 4 and
                // now 6 give 4 − 6 = −2, meaning two more are taken from stock.
                if (materialEntity.LagerNr == previousStore)
                {
                    deltaQuantity = previousStoreAmount - newAmount;
                }
                else if (previousStore == settings.LagerNr)
                {
                    // The line moved away from the user's store, so the whole previous amount
                    // returns to stock; for example, a previous 4 gives +4.
                    deltaQuantity = previousStoreAmount;
                }
                else if (materialEntity.LagerNr == settings.LagerNr)
                {
                    // The line is new to, or moved into, the user's store, so its whole amount
                    // leaves stock. Using 3 gives −3, while a received line stored as −3 gives +3.
                    deltaQuantity = -1 * newAmount;
                }
            }

            if (isDeltaStoreChanging)
            {
                double newDelta = GetDelta(materialEntity.PlannedQuantity, materialEntity.Antall, materialEntity.FR_DeltaStore);
                double previousDelta = GetDelta(previousPlannedQuantity, previousAmount, previousDeltaStore);

                // The change in pending delta-store quantity is added on top. For a new line
                // planned 10 and used 7, with both stores set to the user's, the store part gives
                // −10 and this adds 3, for −7 in total.
                deltaQuantity += newDelta - previousDelta;
            }

            return deltaQuantity;
        }

        /// <summary>
        /// A new line has no previous values, so zeros are passed and the line's whole quantity
        /// counts as the change.
        /// </summary>
        public string UpdateStoreFromNewMaterial(Materiell materialEntity, bool generateSyncStoreMovement, bool showWarningMessage)
        {
            double deltaQuantity = GetDeltaQuantity(materialEntity, 0, 0, 0, 0);
            return UpdateUserStore(materialEntity, deltaQuantity, generateSyncStoreMovement, showWarningMessage);
        }

        /// <summary>
        /// Passes the line's values from before the edit, so that only the difference reaches
        /// stock.
        /// </summary>
        public string UpdateStoreFromEditedMaterial(Materiell materialEntity, bool generateSyncStoreMovement, bool showWarningMessage, double previousAmount, int previousStore, double previousPlannedQuantity, int previousDeltaStore)
        {
            double deltaQuantity = GetDeltaQuantity(materialEntity, previousAmount, previousStore, previousPlannedQuantity, previousDeltaStore);
            return UpdateUserStore(materialEntity, deltaQuantity, generateSyncStoreMovement, showWarningMessage);
        }

        /// <summary>
        /// Applies a nonzero stock change to the user's store record and runs the steps that depend
        /// on it. The existing record is read once, and the new amount, warnings, count state and
        /// auto-ordering are all derived from it before the record is written near the end.
        /// </summary>
        private string UpdateUserStore(Materiell materialEntity, double deltaQuantity, bool generateSyncStoreMovement, bool showWarningMessage)
        {
            if (deltaQuantity == 0)
            {
                return ""; //Logic terminates when no change is detected in quantity
            }

            int storeId = _settingsManager.GetSettings().LagerNr;
            Lager lager = _storeRepository.FirstOrDefault(x => x.LagerNr == storeId);

            if (lager == null)
            {
                return ""; //Logic terminates when the user's store is not found
            }

            //Determines the part of logic with/without vendor for article on store
            EgetLager existingStoreItem = _egetLagerRepository.FirstOrDefault(x => x.VareNummer == materialEntity.VareNummer && x.FR_Grossist == materialEntity.FR_Grossist);

            if (existingStoreItem == null && lager.IgnoreSupplierInOwnStore)
            {
                //If article does not exist on store per vendor, check if it exists at all, even if with another vendor.
                existingStoreItem = _egetLagerRepository.FirstOrDefault(x => x.VareNummer == materialEntity.VareNummer);
            }

            // Quantity still on order for the article, asked with supplier 0 when the store
            // ignores suppliers. It is added to stock in the minimum and auto-order checks.
            double storeItemPurchased = _egetLagerRepository.GetPurchasedItemCount(materialEntity.VareNummer, lager.IgnoreSupplierInOwnStore ? 0 : materialEntity.FR_Grossist); //Gets the purchased quantity of the article

            //Calculate what should be the cumulated amount, by adding new entry with what was on store 
            double newAmount = (existingStoreItem?.Beholdning ?? 0) + deltaQuantity;

            //If an entry which has said amount on store exists, the record is updated, else creates a new record
            EgetLager newStoreItem = CreateNewStoreItem(materialEntity, existingStoreItem, newAmount, lager.IgnoreSupplierInOwnStore);

            // Warnings compare stock plus quantity on order against zero and the minimum. For
            // example, stock 5, delta −4, nothing on order and minimum 3 give 1, which is not
            // below 0 but is below 3, so the drop-below-minimum toast is shown. A delta of −6
            // gives −1 and the below-zero toast instead.
            if (showWarningMessage)
            {
                string message = "";
                string deltaQuantityText = NumberHelper.Format(deltaQuantity);

                // An article with no record gets a does-not-exist toast, which also names the
                // quantity on order when there is one.
                if (existingStoreItem == null)
                {
                    if (storeItemPurchased == 0)
                    {
                        message = string.Format(SharedStrings.StoreUpdateArticleDoesntExist, deltaQuantityText, materialEntity.VareNummer);
                    }
                    else
                    {
                        message = string.Format(SharedStrings.StoreUpdateArticleDoesntExistPurchased, deltaQuantityText, materialEntity.VareNummer, NumberHelper.Format(storeItemPurchased));
                    }
                }

                if (existingStoreItem != null)
                {
                    if (newAmount + storeItemPurchased < 0)
                    {
                        //If, after subtracting articles, we end in negative: Warning							
                        if (storeItemPurchased != 0)
                        {
                            message = string.Format(SharedStrings.StoreUpdateBelowMinPurchased, materialEntity.VareNummer, NumberHelper.Format(storeItemPurchased), NumberHelper.Format(newAmount + storeItemPurchased));
                        }
                        else
                        {
                            message = string.Format(SharedStrings.StoreUpdateBelowMin, materialEntity.VareNummer, NumberHelper.Format(newAmount));
                        }
                    }
                    else if (existingStoreItem != null && newAmount + storeItemPurchased < existingStoreItem.BeholdningMin)
                    {
                        //If the amount after subtracting gets below BeholdningMin: Warning					
                        if (storeItemPurchased != 0)
                        {
                            message = string.Format(SharedStrings.StoreUpdateDropBelowMinPurchased, new object[]
                            {
                                materialEntity.VareNummer,
                                NumberHelper.Format(storeItemPurchased),
                                NumberHelper.Format(newAmount + storeItemPurchased),
                                NumberHelper.Format(existingStoreItem.BeholdningMin)
                            });
                        }
                        else
                        {
                            message = string.Format(SharedStrings.StoreUpdateDropBelowMin, materialEntity.VareNummer, NumberHelper.Format(newAmount), NumberHelper.Format(existingStoreItem.BeholdningMin));
                        }
                    }
                }

                if (!string.IsNullOrEmpty(message))
                {
                    _dialogService.ShowToast(message);
                }
            }


            // For an item being counted, the count carries forward as the old count plus the new
            // stock, the same value `CreateNewStoreItem` already set. When that value is zero or
            // less, counting is cleared; for example, count 2 and new stock −3 give −1, so
            // `IsCounted` becomes false.
            if (existingStoreItem != null && existingStoreItem.IsCounted)
            {
                //Add entry  with complementary count if item is counted
                double complementaryCount = existingStoreItem.CountQuantity + newAmount;

                if (complementaryCount > 0)
                {
                    newStoreItem.CountQuantity = complementaryCount;
                }
                else
                {
                    newStoreItem.IsCounted = false; //Removes IsCounted when differences compensate.
                }
            }


            //Create PurchaseOrder if not exists when Automatically generate purchase orders is ON
            if (_settingsManager.GetSettingsLocal().StoreAutomaticPurchaseOrder)
            {
                // This flag comes from local settings. The order quantity fills up to the maximum
                // for stock-controlled items, and otherwise to zero, counting stock on order, and
                // is then fitted to the purchase unit. For example, max 20, stock 2 and 1 on order
                // give 17, which is ordered because 3 is below the minimum of 5. Items that are
                // not stock-controlled are ordered only when stock plus orders goes negative; for
                // example, −4 gives 4.
                double maxStoreLevel = 0;

                if (existingStoreItem != null && existingStoreItem.Lagerstyres)
                {
                    maxStoreLevel = existingStoreItem.BeholdningMaks;
                }

                double autoPurchaseQuantity = maxStoreLevel - (newAmount + storeItemPurchased);
                autoPurchaseQuantity = _materialHelperManager.AdjustQuantityWithPurchaseUnit(autoPurchaseQuantity, existingStoreItem?.BestillingsEnhet ?? 0);

                double minStoreLevel = 0;

                if (existingStoreItem != null && existingStoreItem.Lagerstyres)
                {
                    minStoreLevel = existingStoreItem.BeholdningMin;
                }
                
                if (newAmount + storeItemPurchased < minStoreLevel && autoPurchaseQuantity > 0)
                {
                    //The ItemNo already exists in purchase order flagged with StoreAnalysis

                    int storeAnalysisPurchaseOrderId = _purchaseOrderManager.GetPurchaseOrderForStoreAnalysis();

                    bool updatedItem = false;

                    // If a store-analysis order exists and already has a line for this article,
                    // that line's amount is updated instead of adding a new line; the supplier is
                    // passed as 0 when the store ignores suppliers.
                    if (storeAnalysisPurchaseOrderId != 0)
                    {
                        if (_bestillingVareRepository.ItemExistsInPurchaseOrderFromStoreAnalysisExists(materialEntity.VareNummer, lager.IgnoreSupplierInOwnStore ? 0 : materialEntity.FR_Grossist))
                        {
                            _bestillingVareRepository.UpdatePurchaseOrderFromStoreAnalysisExistsItemAmount(materialEntity.VareNummer, lager.IgnoreSupplierInOwnStore ? 0 : materialEntity.FR_Grossist, autoPurchaseQuantity);
                            updatedItem = true;
                        }
                    }


                    // The store-analysis order is created only when none exists, and a new line is
                    // added whenever no existing line was updated.
                    if (storeAnalysisPurchaseOrderId == 0)
                    {
                        storeAnalysisPurchaseOrderId = _purchaseOrderManager.CreatePurchaseOrderForStoreAnalysis();
                    }

                    if (!updatedItem)
                    {
                        // The new order line takes its data from the material. A VAT rate of −1 on
                        // the material is replaced by the default rate in settings.
                        BestillingVare orderItem = new BestillingVare
                        {
                            IdBestilling = storeAnalysisPurchaseOrderId,
                            VareNummer = materialEntity.VareNummer,
                            FR_Grossist = materialEntity.FR_Grossist,
                            Antall = autoPurchaseQuantity,
                            Mottatt = 0,
                            AntallBruk = 0,
                            Lagersted = 1,
                            RestAntall = 0,
                            LinjeNummer = 0,
                            AntallPakkseddel = 0,
                            OriginalVareNummer = "",
                            Beskrivelse = materialEntity.Beskrivelse,
                            Enhet = materialEntity.Enhet,
                            Pris = materialEntity.Pris,
                            MVASats = materialEntity.MVASats == -1
                                ? _settingsManager.GetSettings().MVASats
                                : materialEntity.MVASats,
                            BestillingsEnhet = materialEntity.BestillingsEnhet,
                            VareNummer2 = materialEntity.VareNummer2,
                            VareGruppe = materialEntity.VareGruppe,
                            KostPris = materialEntity.InnPris,
                            URL = materialEntity.Url
                        };

                        _bestillingVareRepository.Create(orderItem);
                    }
                }
            }


            // An emptied record that is not stock-controlled is deleted, a missing one is created,
            // and otherwise the record is updated through the `ID_EgetLager` carried over into
            // `newStoreItem`. A new record is never empty here, since its amount equals the
            // nonzero delta.
            if (newAmount == 0 && existingStoreItem != null && !existingStoreItem.Lagerstyres)
            {
                //If there are no items within the entry and it is not a stock-controlled item, remove record.
                _egetLagerRepository.Remove(existingStoreItem);
            }
            else if (existingStoreItem == null)
            {
                _egetLagerRepository.Create(newStoreItem);
            }
            else
            {
                _egetLagerRepository.Update(newStoreItem);
            }


            //Generates a StoreMovement to sync with WebService
            if (generateSyncStoreMovement)
            {
                // The sync movement carries the signed delta for the user's store, not the
                // resulting stock level.
                _syncStoreChangeManager.InsertStoreMovement(newStoreItem.VareNummer, newStoreItem.FR_Grossist, deltaQuantity, _settingsManager.GetSettings().LagerNr, 1, 0);
            }

            return "";
        }

        /// <summary>
        /// Builds the record to save. An existing record's id, text, unit, URL, group, stock limits
        /// and count state win over the material's values, and its prices and VAT are kept when
        /// greater than zero. A new record gets id 0 and zero limits, and is neither
        /// stock-controlled nor counted. The supplier is forced to 0 when the store ignores
        /// suppliers, stock becomes `newAmount`, and the last-used date is set to now.
        /// </summary>
        public static EgetLager CreateNewStoreItem(Materiell materialEntity, EgetLager existingStoreItem, double newAmount, bool ignoreSupplierInOwnStore)
        {
            return new EgetLager
            {
                ID_EgetLager = existingStoreItem?.ID_EgetLager ?? 0,
                VareNummer = materialEntity.VareNummer,
                VareNummer2 = existingStoreItem != null ? existingStoreItem.VareNummer2 : materialEntity.VareNummer2,
                Beskrivelse = existingStoreItem != null ? existingStoreItem.Beskrivelse : materialEntity.Beskrivelse,
                Enhet = existingStoreItem != null ? existingStoreItem.Enhet : materialEntity.Enhet,
                FR_Grossist = (ignoreSupplierInOwnStore) ? 0 : existingStoreItem?.FR_Grossist ?? materialEntity.FR_Grossist,
                Pris = existingStoreItem != null && existingStoreItem.Pris > 0 ? existingStoreItem.Pris : materialEntity.Pris,
                KostPris = existingStoreItem != null && existingStoreItem.KostPris > 0 ? existingStoreItem.KostPris : materialEntity.InnPris,
                MVASats = existingStoreItem != null && existingStoreItem.MVASats > 0 ? existingStoreItem.MVASats : materialEntity.MVASats,
                Beholdning = newAmount,
                DatoSistBrukt = DateHelper.ConvertToSqlDateText(DateTime.Now, false),
                Lagerstyres = existingStoreItem?.Lagerstyres ?? false, //if already exists, takes value from registry. Else, false
                BeholdningMin = existingStoreItem?.BeholdningMin ?? 0, //if already exists, takes value from registry. Else, 0
                BeholdningMaks = existingStoreItem?.BeholdningMaks ?? 0, //if already exists, takes value from registry. Else, 0
                BestillingsEnhet = existingStoreItem?.BestillingsEnhet ?? materialEntity.BestillingsEnhet,
                IsCounted = existingStoreItem?.IsCounted ?? false, //if already exists, takes value from registry. Else, takes as false
                CountQuantity = existingStoreItem != null && existingStoreItem.IsCounted ? existingStoreItem.CountQuantity + newAmount : 0,
                URL = existingStoreItem != null ? existingStoreItem.URL : materialEntity.Url, //if already exists, takes value from registry. Else, takes value from Materiell
                VareGruppe = existingStoreItem != null ? existingStoreItem.VareGruppe : materialEntity.VareGruppe // If already exists takes value from registry. Else, takes value from Materiell
            };
        }
    }
}

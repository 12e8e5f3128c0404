/*
 * Turns stock changes into SyncLagerEndring rows, building one row per call and passing it to the
 * repository's Create. Callers can supply an item number and supplier, an OwnStoreItem or a
 * MaterialItemModel. The item number path looks the item up through the own-store manager and then
 * reuses the OwnStoreItem overload. Null items are ignored without error, so a missing item writes
 * nothing. The MaterialItemModel overloads use fixed Type values, while the OwnStoreItem overload
 * takes its type and source store from the caller.
 */
using System;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
    public class SyncStoreChangeManager : ISyncStoreChangeManager
    {
        private readonly ISyncLagerEndringRepository _syncLagerEndringRepository;
        private readonly IOwnStoreManager _ownStoreManager;

        public SyncStoreChangeManager(ISyncLagerEndringRepository syncLagerEndringRepository, IOwnStoreManager ownStoreManager)
        {
            _syncLagerEndringRepository = syncLagerEndringRepository;
            _ownStoreManager = ownStoreManager;
        }

        /// <summary>
        /// A positive storeId looks the item up and records the movement. A storeId of 0 does
        /// nothing and returns quietly, and a negative storeId throws.
        /// </summary>
        public void InsertStoreMovement(string itemNumber, int supplierId, double amount, int storeId, int type, int fR_FromStore)
        {
            if (storeId > 0)
            {
                // If no own-store item matches, the overload below receives null and returns
                // without writing a row.
                OwnStoreItem item = _ownStoreManager.GetItemFromOwnStore(itemNumber, supplierId);
                InsertStoreMovement(item, amount, storeId, type, fR_FromStore);
            }
            else if (storeId < 0)
            {
                throw new ArgumentException("Negative store id");
            }
        }

        /// <summary>
        /// Records a withdrawal from the item's own store: the stock value is the negated actual
        /// quantity, so ActualQuantity 5 gives Beholdning -5, with Type 1. Stock-control limits and
        /// URL are not set here, so they keep the model's defaults.
        /// </summary>
        public void InsertStoreMovement(MaterialItemModel item)
        {
            if (item == null) 
            {
                return;
            }
            SyncLagerEndring syncEndring = new SyncLagerEndring
            {
                Beholdning = -item.ActualQuantity,
                FR_Lager = item.StoreNumber,
                Type = 1,
                VareNummer = item.ArticleNumber,
                FR_Grossist = item.FK_Supplier,
                Beskrivelse = item.Description,
                Enhet = item.Unit,
                Pris = item.CustomerPrice,
                MVASats = item.Vat,
                VareNummer2 = item.ArticleNumber2,
                VareGruppe = item.ItemGroup,
                KostPris = item.CostPrice
            };
            _syncLagerEndringRepository.Create(syncEndring);
        }

        public void InsertStoreMovement(MaterialItemModel item, double quantity, int storeId)
        {
            if (item == null)
            {
                return;
            }
            // Records the quantity as given for the caller's store with Type 0. Max/min stock,
            // stock control and order unit are set to zero or false, and URL to an empty string,
            // because a material item carries none of these.
            SyncLagerEndring syncEndring = new SyncLagerEndring
            {
                Beholdning = quantity,
                BeholdningMaks = 0,
                BeholdningMin = 0,
                Lagerstyres = false,
                BestillingsEnhet = 0,
                FR_Lager = storeId,
                Type = 0,
                VareNummer = item.ArticleNumber,
                FR_Grossist = item.FK_Supplier,
                Beskrivelse = item.Description,
                Enhet = item.Unit,
                Pris = item.CustomerPrice, 
                MVASats = item.Vat,
                VareNummer2 = item.ArticleNumber2,
                VareGruppe = item.ItemGroup,
                KostPris = item.CostPrice,
                URL = string.Empty
            };
            _syncLagerEndringRepository.Create(syncEndring);
        }

        /// <summary>
        /// Copies the own-store item's full description into the row, including its stock limits,
        /// stock-control flag and URL. Amount, target store, type and source store come from the
        /// caller. OrderUnit is cast to int to fit BestillingsEnhet.
        /// </summary>
        public void InsertStoreMovement(OwnStoreItem item, double amount, int storeId, int type, int fR_FromStore)
        {
            if (item == null)
            {
                return;
            }
            SyncLagerEndring syncEndring = new SyncLagerEndring
            {
                Beholdning = amount,
                FR_Lager = storeId,
                Type = type,
                VareNummer = item.ItemNumber,
                FR_Grossist = item.WholesalerId,
                Beskrivelse = item.Description,
                Enhet = item.Unit,
                Pris = item.Price,
                MVASats = item.Vat,
                BeholdningMaks = item.MaximumAmount,
                BeholdningMin = item.MinimumAmount,
                Lagerstyres = item.IsStockControlled,
                BestillingsEnhet = (int)item.OrderUnit,
                VareNummer2 = item.ItemNumber2,
                VareGruppe = item.ItemGroup,
                KostPris = item.CostPrice, 
                URL = item.Url,
                FR_FromStore = fR_FromStore,
            };
            _syncLagerEndringRepository.Create(syncEndring);
        }
    }
}

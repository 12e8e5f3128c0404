/*
 * Supplies the item lines shown when a purchase order is received, and edits their AntallBruk
 * counts. GetReceptionPurchaseOrderItems picks its source by receive type. For a purchase order it
 * uses reception items cast to BestillingVare. For a packing list it uses items cast to
 * PakkseddelVare plus one Pakkseddel. For the four office and other-PDA movement types it uses
 * Lagerendring rows. All of these become PurchaseOrderItemModel. The private GetStoreMovements
 * overload maps those four types to repository queries and is shared by the public movement read
 * and by DeleteStoreMovements. The AntallBruk methods write to either the packing-list or the
 * purchase-order item repository, chosen by isPackingList.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
    public class ReceptionPurchaseOrderManager : IReceptionPurchaseOrderManager
    {
        private readonly IReceptionPurchaseOrderItemsRepository _ReceptionPurchaseOrderItemsRepository;
        private readonly IReceptionPackingListItemRepository _ReceptionPackingListItemRepository;
        private readonly ILagerendringRepository _lagerendringRepository;
        private readonly IPakkseddelRepository _pakkseddelRepository;
        private readonly IBestillingVareRepository _bestillingVareRepository;
        private readonly IPakkseddelVareRepository _pakkseddelVareRepository;

        public ReceptionPurchaseOrderManager(IReceptionPurchaseOrderItemsRepository receptionPurchaseOrderItemsRepository, IReceptionPackingListItemRepository receptionPackingListItemRepository,
            ILagerendringRepository lagerendringRepository, IPakkseddelRepository pakkseddelRepository, IBestillingVareRepository bestillingVareRepository, IPakkseddelVareRepository pakkseddelVareRepository)
        {
            _ReceptionPurchaseOrderItemsRepository = receptionPurchaseOrderItemsRepository;
            _ReceptionPackingListItemRepository = receptionPackingListItemRepository;
            _lagerendringRepository = lagerendringRepository;
            _pakkseddelRepository = pakkseddelRepository;
            _bestillingVareRepository = bestillingVareRepository;
            _pakkseddelVareRepository = pakkseddelVareRepository;
        }

        public IEnumerable<PurchaseOrderItemModel> GetReceptionPurchaseOrderItems(int purchaseOrderId, PurchaseOrderReceiveType receiveType)
        {
            // The list starts empty, so a receive type not named in the switch returns an empty
            // list instead of reaching the private overload's throwing default.
            var ItemsList = new List<PurchaseOrderItemModel>();

            switch (receiveType)
            {
                case PurchaseOrderReceiveType.PurchaseOrder:
                    ItemsList =
                        _ReceptionPurchaseOrderItemsRepository.Get(i => i.IdBestilling == purchaseOrderId)
                            .Select(x => new PurchaseOrderItemModel((BestillingVare)x))
                            .ToList();
                    break;
                case PurchaseOrderReceiveType.PackingList:
                    // Only one Pakkseddel for the order is fetched, and it is given to every
                    // line's model; if several exist, the first one the repository returns is
                    // used.
                    var bestilling = _pakkseddelRepository.FirstOrDefault(
                        pl => pl.IdBestilling == purchaseOrderId);

                    ItemsList =
                        _ReceptionPackingListItemRepository.Get(i => i.IdBestilling == purchaseOrderId)
                            .Select(view => new PurchaseOrderItemModel((PakkseddelVare)view, bestilling))
                            .ToList();
                    break;
                // These four types share one path. The private overload chooses the query, and
                // purchaseOrderId is only attached to the models, never used to filter the
                // movements.
                case PurchaseOrderReceiveType.ItemsAddedInOffice:
                case PurchaseOrderReceiveType.ItemsTakenInOffice:
                case PurchaseOrderReceiveType.ItemsAddedByOtherPda:
                case PurchaseOrderReceiveType.ItemsTakenByOtherPda:
                    ItemsList =
                        GetStoreMovements(receiveType).Select(view => new PurchaseOrderItemModel(view, purchaseOrderId))
                            .ToList();
                    break;
            }

            return ItemsList;
        }

        public IEnumerable<PurchaseOrderItemModel> GetStoreMovements(int purchaseOrderId,
            PurchaseOrderReceiveType receiveType)
        {
            // Uses the same mapping as the movement branch above, but a type outside the four
            // movement types throws NotImplementedException here.
            return
                GetStoreMovements(receiveType).Select(view => new PurchaseOrderItemModel(view, purchaseOrderId))
                    .ToList();
        }

        public void DeleteStoreMovements(PurchaseOrderReceiveType receiveType)
        {
            // The query takes no purchase order filter, so every movement it returns for the type
            // is removed one at a time. A non-movement type throws before anything is removed.
            foreach (var lagerendring in GetStoreMovements(receiveType))
                _lagerendringRepository.Remove(lagerendring);
        }

        /// <summary>
        /// The id names a PakkseddelVare when isPackingList is true and a BestillingVare otherwise.
        /// The row is loaded, its AntallBruk is overwritten with value, and the row is saved.
        /// </summary>
        public void UpdatePurchaseOrderItemAntallBruk(int id, double value, bool isPackingList)
        {
            if (isPackingList)
            {
                var pakkseddelVare = _pakkseddelVareRepository.FindById(id);
                pakkseddelVare.AntallBruk = value;
                _pakkseddelVareRepository.Update(pakkseddelVare);
            }
            else
            {
                var bestillingVare = _bestillingVareRepository.FindById(id);
                bestillingVare.AntallBruk = value;
                _bestillingVareRepository.Update(bestillingVare);
            }
        }

        /// <summary>
        /// Sets AntallBruk equal to Antall on every line of the order, so a line with Antall 5 and
        /// AntallBruk 2 ends at 5. The whole set is then saved with one UpdateAll call.
        /// </summary>
        public void PurchaseOrderItemsAntallBrukSetFull(int purchaseOrderId, bool isPackingList)
        {
            if (isPackingList)
            {
                var pakkseddelVare = _pakkseddelVareRepository.Get(i => i.IdBestilling == purchaseOrderId);
                foreach (var item in pakkseddelVare)
                {
                    item.AntallBruk = item.Antall;
                }
                _pakkseddelVareRepository.UpdateAll(pakkseddelVare);
            }
            else
            {
                var bestillingVare = _bestillingVareRepository.Get(i => i.IdBestilling == purchaseOrderId);

                foreach (var item in bestillingVare)
                {
                    item.AntallBruk = item.Antall;
                }
                _bestillingVareRepository.UpdateAll(bestillingVare);
            }
        }

        /// <summary>
        /// Any type other than the four movement types throws NotImplementedException with the type
        /// in its message.
        /// </summary>
        private IEnumerable<Lagerendring> GetStoreMovements(PurchaseOrderReceiveType receiveType)
        {
            switch (receiveType)
            {
                case PurchaseOrderReceiveType.ItemsAddedInOffice:
                    return _lagerendringRepository.GetItemsAddedInOffice();
                case PurchaseOrderReceiveType.ItemsTakenInOffice:
                    return _lagerendringRepository.GetItemsTakenInOffice();
                case PurchaseOrderReceiveType.ItemsAddedByOtherPda:
                    return _lagerendringRepository.GetItemsAddedByOtherPDA();
                case PurchaseOrderReceiveType.ItemsTakenByOtherPda:
                    return _lagerendringRepository.GetItemsTakenByOtherPDA();
                default:
                    throw new System.NotImplementedException("No data for " + receiveType + ".");
            }
        }
    }
}

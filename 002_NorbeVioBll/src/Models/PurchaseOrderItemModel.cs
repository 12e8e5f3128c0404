/*
 * Builds a purchase order line from one of three sources, copying matching fields into common
 * English-named properties: a BestillingVare, a PakkseddelVare with its Pakkseddel, or a
 * Lagerendring with a purchase order id. PurchaseOrderItemId holds a different source's id in each
 * case. IsNotReceived is derived differently per source. The Lagerendring constructor leaves
 * AdjustedQuantity, IsNotReceived, RestAntall and AntallPakkseddel at their defaults.
 */
using System;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models
{
    public class PurchaseOrderItemModel
    {
        public int PurchaseOrderItemId { get; set; }

        public int PurchaseOrderId { get; set; }

        public string ArticleNumber { get; set; }

        public string Description { get; set; }

        public double Quantity { get; set; }

        public double AdjustedQuantity { get; set; } // just to replace or not and simplify UI a lot

        /// <summary>
        /// MVA-Sats mot Ordre i prosent
        /// </summary>
        public double VATRate { get; set; }

        public double PurchasingUnit { get; set; }

        public int SupplierId { get; set; }

        /// <summary>
        /// Rest Antall
        /// -1 men ikke mottat
        /// >0 papirlapp, men ikke mottatt i elektronisk
        /// </summary>
        public bool IsNotReceived { get; set; }

        public double RestAntall { get; set; }

        public double AntallPakkseddel { get; set; }

        /// <summary>
        /// Leaves every property at its default, zero, false or null, for callers that fill the
        /// fields themselves.
        /// </summary>
        public PurchaseOrderItemModel()
        {
        }

        public PurchaseOrderItemModel(BestillingVare purchaseOrderItem)
        {
            PurchaseOrderItemId = purchaseOrderItem.IdBestillingVare;
            PurchaseOrderId = purchaseOrderItem.IdBestilling;
            ArticleNumber = purchaseOrderItem.VareNummer;
            Description = purchaseOrderItem.Beskrivelse;
            Quantity = purchaseOrderItem.Antall;
            AdjustedQuantity = purchaseOrderItem.AntallBruk;
            VATRate = purchaseOrderItem.MVASats;
            PurchasingUnit = purchaseOrderItem.BestillingsEnhet;
            SupplierId = purchaseOrderItem.FR_Grossist;
            // Convert.ToBoolean treats any nonzero number as true, so IsNotReceived is true only
            // when RestAntall is exactly 0. Example: RestAntall -1 or 3 gives false, and 0 gives
            // true.
            IsNotReceived = !Convert.ToBoolean(purchaseOrderItem.RestAntall);
            RestAntall = purchaseOrderItem.RestAntall;
        }

        /// <summary>
        /// Here PurchaseOrderItemId holds the packing-list line's id, not a BestillingVare id, so
        /// ids from different constructors are not comparable.
        /// </summary>
        public PurchaseOrderItemModel(PakkseddelVare packingListItem, Pakkseddel pakkseddel)
        {
            PurchaseOrderItemId = packingListItem.ID_PakkseddelVare;
            PurchaseOrderId = packingListItem.IdBestilling;
            ArticleNumber = packingListItem.VareNummer;
            Description = packingListItem.Beskrivelse;
            Quantity = packingListItem.Antall;
            AdjustedQuantity = packingListItem.AntallBruk;
            VATRate = packingListItem.MVASats;
            PurchasingUnit = packingListItem.BestillingsEnhet;
            SupplierId = packingListItem.FR_Grossist;
            RestAntall = packingListItem.RestAntall;
            AntallPakkseddel = packingListItem.AntallPakkseddel;
            // The flag comes from the parent Pakkseddel rather than the line, so every line built
            // with the same packing list gets the same value. A zero PakkseddelMottatt gives true.
            IsNotReceived = !Convert.ToBoolean(pakkseddel.PakkseddelMottatt);
        }

        /// <summary>
        /// The order id comes from the caller, since the store movement supplies none. Quantity
        /// takes the movement's Beholdning.
        /// </summary>
        public PurchaseOrderItemModel(Lagerendring storeMovementsItem, int purchaseOrderId)
        {
            PurchaseOrderItemId = storeMovementsItem.ID_Lagerendring;
            PurchaseOrderId = purchaseOrderId;
            ArticleNumber = storeMovementsItem.Varenummer;
            Description = storeMovementsItem.Beskrivelse;
            Quantity = storeMovementsItem.Beholdning;
            VATRate = storeMovementsItem.MVASats;
            PurchasingUnit = storeMovementsItem.BestillingsEnhet;
            SupplierId = storeMovementsItem.FR_Grossist;
        }
    }
}

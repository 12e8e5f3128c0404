/*
 * Copies a wholesaler store row's id, name, wholesaler-side id and address into settable
 * properties, and keeps the row in WholesalerStore.
 */
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models
{
    public class WholesalerStoreModel
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public string WholesalerId { get; set; }
        public string Address { get; set; }
        public string StreetNumber { get; set; }
        public string Address2 { get; set; }
        public string PostalCode { get; set; }
        public string Town { get; set; }

        public GrossistLager WholesalerStore { get; private set; }

        /// <summary>
        /// Stores the row first, then copies its fields once; changes to these properties
        /// afterwards leave the row as it was.
        /// </summary>
        public WholesalerStoreModel(GrossistLager wholesalerStore)
        {
            WholesalerStore = wholesalerStore;

            Id = wholesalerStore.IdGrossistLager;
            Name = wholesalerStore.Navn;
            WholesalerId = wholesalerStore.IdFraGrossist;
            Address = wholesalerStore.Adresse1;
            StreetNumber = wholesalerStore.Gatenummer;
            Address2 = wholesalerStore.Adresse2;
            PostalCode = wholesalerStore.PostNummer;
            Town = wholesalerStore.PostSted;
        }
    }
}

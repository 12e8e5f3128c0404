/*
 * Editable view of a wholesaler FTP connection row. It copies the row's values into properties at
 * construction and keeps the row itself in WholesalerConnection.
 */
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models
{
    public class WholesalerConnectionModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public PurchaseOrderFileFormat SendOrderFileFormatFtp { get; set; }
        public int CustomerReferenceContentId { get; set; }
        public string CustomerNumber { get; set; }
        public int WholesalerId { get; set; }
        public bool CanUseCurier { get; set; }
        public bool AutomaticUpdateAfterSend { get; set; }
        public bool AutomaticUpdateUpdateLocal { get; set; }

        public GrossistFTP WholesalerConnection { get; private set; }

        /// <summary>
        /// Values are copied once, so later changes to these properties are not written back to the
        /// row.
        /// </summary>
        public WholesalerConnectionModel(GrossistFTP wholesalerConnection)
        {
            WholesalerConnection = wholesalerConnection;

            Id = wholesalerConnection.IDGrossistFTP;
            Name = wholesalerConnection.Navn;
            SendOrderFileFormatFtp = wholesalerConnection.SendOrderFileFormatForFtp;
            CustomerReferenceContentId = wholesalerConnection.KundeRefInnhold;
            WholesalerId = wholesalerConnection.FR_Grossist;
            CanUseCurier = wholesalerConnection.CanUseCurier;
            CustomerNumber = wholesalerConnection.Kundenr;
            // The row stores these switches as numbers; only exactly 1 gives true, so 0, 2 or any
            // other value gives false.
            AutomaticUpdateAfterSend = wholesalerConnection.AutomaticUpdateAfterSend == 1;
            AutomaticUpdateUpdateLocal = wholesalerConnection.AutomaticUpdateUpdateLocal == 1;
        }
    }
}

/*
 * Mutable state bag shared by the delivery note wizard's controller and its steps. RunWizardFlow
 * fills the connection supplier, chosen delivery note and name, and later values are filled in
 * during the flow. OnSave reads nearly all of it to build the receipt.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Services.SupplierRemote;
using System.Collections.Generic;

namespace NorbeVio.Wizards.DeliveryNoteWizard
{
    public class DeliveryNoteWizardContext
    {
        /// <summary>
        /// Required before saving, because OnSave reads its ConnectionInfoId without a null check.
        /// </summary>
        public SupplierItemModel SelectedConnectionSupplier { get; set; }

        public DeliveryNoteModel SelectedDeliveryNote { get; set; }

        public DeliveryNoteModel Model { get; set; }

        public int SelectedOrderId { get; set; }

        public string NeedListName { get; set; }

        public string Reference { get; set; }

        public DeliveryNoteType DeliveryNoteType { get; set; }

        public string Grouping1 { get; set; }

        public string Grouping2 { get; set; }

        public string Grouping3 { get; set; }

        /// <summary>
        /// Optional, since OnSave sends 0 as the supplier id when this is null.
        /// </summary>
        public SupplierItemModel SelectedSupplier { get; set; }

        public bool CreateNeedList { get; set; }

        public ICollection<DeliveryNoteRef> AllDeliveryNotes { get; set; }

        public string DeliveryNoteName { get; set; }
    }
}

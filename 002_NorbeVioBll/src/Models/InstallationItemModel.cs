/*
 * List-row view of an installation: identity and back-system id, names, serial and scanning
 * values, contract indicators, type, address parts, customer, parent id, equipment details,
 * preferred technician ids, service dates, status and service task counts. It has no behaviour;
 * every value is set by whoever builds the row.
 */
using NorbeVio.Dal.Enums;
using System;

namespace NorbeVio.Bll.Models
{
    public class InstallationItemModel
    {
        public int Id { get; set; }
        public string IdBaksystem { get; set; }
        public string InstallationName { get; set; }
        public string EquipmentName { get; set; }
        public string SerialNumber { get; set; }
        public string ScanningValue { get; set; }
        /// <summary>
        /// ActiveContract is a yes/no flag, while the service and repair contract fields are
        /// integers.
        /// </summary>
        public bool ActiveContract { get; set; }
        public int ActiveServiceContact { get; set; }
        public int ActiveRepairContract { get; set; }
        public InstallationType EquipmentType { get; set; }
        public int InstallationOrigin { get; set; }
        public string AddressName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Address4 { get; set; }
        public string StreetNo { get; set; }
        public string PostalCode { get; set; }
        public string Town { get; set; }
        public bool ShowAddressName { get; set; }
        public string CustomerName { get; set; }
        public int CustomerId { get; set; }
        public bool IsLocked { get; set; }
        public int ParentId { get; set; }
        public string EquipmentPlaced { get; set; }
        public string EquipmentServes { get; set; }
        public string Model { get; set; }
        public string Manufacturer { get; set; }
        public DateTime? WarrantyEndDate { get; set; }
        public bool IsDefaultOrderInstallation { get; set; }
        /// <summary>
        /// Preferred technicians are held as integer ids here, not as employee objects.
        /// </summary>
        public int PreferredTechnician { get; set; }
        public int PreferredTechnician2 { get; set; }
        public DateTime? LastServiceDate { get; set; }
        public DateTime? LastRepairDate { get; set; }
        public InstallationStatus InstallationStatus { get; set; }
        /// <summary>
        /// The task counts are stored independently; nothing here keeps the total equal to finished
        /// plus unfinished.
        /// </summary>
        public int ServiceTasksCount { get; set; }
        public int ServiceTasksFinishedCount { get; set; }
        public int ServiceTasksUnfinishedCount { get; set; }
        public int ServiceTasksDiscrepanciesCount { get; set; }
        public bool HasComments { get; set; }
    }
}

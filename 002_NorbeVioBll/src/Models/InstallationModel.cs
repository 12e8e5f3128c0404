/*
 * Full detail of an installation: identity, dates and warranty, type and origin, linked equipment
 * type and category, article and task counts, default order settings, customer, location and
 * address, equipment details, parent installation, comment, preferred technicians and picture
 * state. It is a plain mutable set of properties with no logic.
 */
using NorbeVio.Dal.Enums;
using System;

namespace NorbeVio.Bll.Models
{
    public class InstallationModel
    {
        public int Id { get; set; }
        public string InstallationName { get; set; }
        public string BackSystemId { get; set; }
        public string EquipmentName { get; set; }
        public DateTime? InstallationDate { get; set; }
        public DateTime? WarrantyStartDate { get; set; }
        /// <summary>
        /// WarrantyPeriod is a plain integer; no warranty end date is derived from it in this
        /// class.
        /// </summary>
        public int WarrantyPeriod { get; set; }
        public DateTime? LastServiceDate { get; set; }
        public DateTime? LastRepairDate { get; set; }
        public InstallationType EquipmentType { get; set; }
        public InstallationOriginType InstallationOrigin { get; set; }
        public EquipmentTypeModel EquipmentTypeModel { get; set; }
        public int Articles { get; set; }
        public int InstalledArticles { get; set; }
        public int Tasks { get; set; }
        public int Discrepancies { get; set; }
        public int FinishedTasks { get; set; }
        public int UnfinishedTasks { get; set; }
        public CategoryModel Category { get; set; }
        public int DefaultCategoryId { get; set; }
        public int Extra1CategoryId { get; set; }
        public int Extra2CategoryId { get; set; }
        public int DefaultPriorityCategoryId { get; set; }
        public string DefaultMessage { get; set; }
        public string Requisition { get; set; }
        public InstallationStatus Status { get; set; }
        public string MainOrder { get; set; }
        public string CustomerReference { get; set; }
        public int DefaultEmployeeId { get; set; }
        public Customer Customer { get; set; }
        /// <summary>
        /// Longitude and Latitude hold whole numbers only.
        /// </summary>
        public int Longitude { get; set; }
        public int Latitude { get; set; }
        public string AddressName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Address4 { get; set; }
        public string PostalNumber { get; set; }
        public string PostalPlace { get; set; }
        public string StreetNumber { get; set; }
        public string Country { get; set; }
        public int TravelDistance { get; set; }
        public int EstimatedTravelTime { get; set; }
        public string Address { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string SerialNumber { get; set; }
        public string ScanningValue { get; set; }
        public string EquipmentPlaced { get; set; }
        public string EquipmentServes { get; set; }
        public DateTime? ManufacturingDate { get; set; }
        /// <summary>
        /// Points to another InstallationModel, so parents can form a chain; code walking it has to
        /// stop at a null parent.
        /// </summary>
        public InstallationModel ParentInstallation { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// Unlike the list row, preferred technicians are Employee objects here rather than ids.
        /// </summary>
        public Employee PreferredTechnician { get; set; }
        public Employee PreferredTechnician2 { get; set; }
        public int Changed { get; set; }
        public string PicturePath { get; set; }
        /// <summary>
        /// The picture path comes with two flags: whether the picture exists on the server and
        /// whether it has changed.
        /// </summary>
        public bool IsPictureExistsOnServer { get; set; }
        public bool IsPictureChanged { get; set; }
        public DateTime? LastCommentDateServerDate { get; set; }
    }
}

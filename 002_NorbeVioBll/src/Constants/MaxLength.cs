/*
 * Fixed maximum character counts for text fields, one const int per field. Because they are const,
 * C# copies each value into every assembly that uses it at compile time, so changing a limit means
 * rebuilding those assemblies too. Fields that share a number are not linked, so editing one
 * leaves the others unchanged.
 */
namespace NorbeVio.Bll.Constants
{
    public static class MaxLength
    {
        /// <summary>
        /// All three of these limits are int.MaxValue, so code cannot tell them apart by value. No
        /// string length can exceed int.MaxValue, so any length check against them passes.
        /// </summary>
        public const int NotSet = int.MaxValue;
        public const int MaxValue = int.MaxValue;
        public const int Disabled = int.MaxValue;

        /// <summary>
        /// The address lines differ: the first two allow 40 characters and the last two allow 50.
        /// </summary>
        public const int Address1 = 40;
        public const int Address2 = 40;
        public const int Address3 = 50;
        public const int Address4 = 50;
        public const int AddressName = 60;
        public const int StreetNumber = 10;
        public const int PostalCode = 10;
        public const int Town = 30;
        public const int CustomerName = 40;
        public const int ContactName = 40;
        public const int CompanyNumber = 50;
        public const int CustomerReference = 50;
        public const int PhoneNumber = 20;
        public const int Email = 255;
        public const int IdBaksystem = 20;
        public const int MainOrder = 50;
        public const int OrderNumber = 20;
        public const int OrderRequisition = 50;
        /// <summary>
        /// Free-text fields such as messages, info and checklist comments allow 8192 characters,
        /// far more than the 255 used for most single-line fields.
        /// </summary>
        public const int OrderMessageToOffice = 8192;
        public const int Referanse = 50;
        public const int Info = 8192;
        public const int DescriptionText = 4096;
        public const int DokumentTekst = 255;
        public const int OrderDocumentText = 255;
        public const int DocumentName = 255;
        public const int DocumentComment = 255;
        public const int ChecklistName = 255;
        public const int ChecklistComment = 8192;
        public const int ChecklistItemComment = 8192;
        public const int ChecklistItemState = 255;
        public const int GroupingValue = 20;
        public const int InstallationName = 60;
        public const int InstallationEquipmentPlaced = 255;
        public const int InstallationEquipmentServes = 255;
        public const int EquimpmentManufacturer = 255;
        public const int EquimpmentModel = 255;
        public const int EquimpmentPlaced = 255;
        public const int EquimpmentScanningValue = 255;
        public const int EquimpmentSerialNumber = 255;
        public const int EquimpmentServes = 255;
        /// <summary>
        /// Equipment comment text allows 1024 characters, unlike the 255 of the Equimpment fields
        /// above.
        /// </summary>
        public const int EquipmentCommentText = 1024;
        public const int ArticleNumber = 50;
        public const int MaterialDescription = 255;
        public const int MaterialReference = 50;
        public const int MaterialSerialNumber = 255;
        public const int Unit = 20;
        public const int StoreDescription = 255;
        public const int PurchaseOrderDescription = 255;
        public const int PurchaseOrderSendLabelMarking = 255;
        public const int PurchaseOrderSendMessageToCarrier = 255;
        public const int PurchaseOrderSendProjectEdit = 255;
        public const int SignaturUserName = 255;
        public const int ConnectionSettings = 255;
        public const int DriversLogAddress = 255;
        public const int DriversLogComment = 255;
        public const int TrailerComment = 255;
    }
}

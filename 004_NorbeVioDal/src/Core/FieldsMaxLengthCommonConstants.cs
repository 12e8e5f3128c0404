namespace NorbeVio.Dal.Core
{
    public class FieldsMaxLengthCommonConstants
    {
        public const int IdBaksystem = 20;

        public const int Referanse = 30;

        public const int InstallationName = 255;

        public const int StoreDescription = 110;

        public const int Unit = 4;

        public const int Address1 = 40;

        public const int Address2 = 40;

        public const int Address3 = 50;

        public const int Address4 = 50;

        public const int StreetNumber = 10;

        public const int PostalCode = 10;

        public const int Town = 30;

        public const int ArticleNumber = 255;

        public const int OrderNumber = 20;

        public const int GroupingValue = 20;

        public const int OrderDocumentText = 255;

        public const int CustomerNameMaxLength = 40;

        public const int ChecklistItemStateMaxLength = 255;

        /// <summary>
        /// 8192 is the same value as FieldLengthValidationRule.Max and Unknown.
        /// </summary>
        public const int ChecklistItemCommentMaxLength = 8192; // MaxLength for TextFields

        public const int Info = 255;

        public const int AddressName = 60;

        public const int DokumentTekst = 255;

        public const int CompanyNumber = 50;

        public const int Email = 255;

        public const int ContactName = 40;

        public const int PhoneNumber = 20;

        public const int DriversLogAddress = 255;

        public const int DriversLogComment = 1024;

        public const int SignaturUserName = 255;

        public const int CountryCode = 5;

        public const int ChecklistSpm = 255;

        public const int TrailerComment = 512;

        public const int MaterialItemNr2 = 255;

        public const int EquipmentComment = 1024;
    }
}

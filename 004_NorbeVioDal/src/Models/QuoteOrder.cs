/*
 * Describes a quote or order as one table row: customer and workplace address fields, grouping
 * settings, status values and a set of FR_ integers. Dates are kept as text columns, and byte
 * arrays hold the grouping lists, the signature and the report. Properties marked Ignore are not
 * stored but convert on every access, dates through DateHelper and grouping lists through
 * BlobHelper. The constructor calls SetDefaultValuesWhenNull, so the typed wrappers on a fresh
 * object receive empty text or an empty array rather than null. Writing a wrapper overwrites its
 * backing text or blob column.
 */
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces.Base;
using SQLite;
using System;
using System.Collections.Generic;

namespace NorbeVio.Dal.Models
{
    /// <summary>
    /// Each typed date or grouping property below is paired with a stored column, and only that
    /// column persists. Code that sets the column directly and code that uses the wrapper therefore
    /// see the same value.
    /// </summary>
    public class QuoteOrder : ISetDefaultValuesWhenNull
    {
        /// <summary>
        /// The auto-properties have no initializers, so without this call every string and blob
        /// would start as null.
        /// </summary>
        public QuoteOrder()
        {
            SetDefaultValuesWhenNull();
        }

        /// <summary>
        /// Runs in the constructor and can be run again. It checks each string and blob member one
        /// at a time and replaces null with an empty string for text or a zero-length array for
        /// blobs. Ints and doubles such as Status or FixedPrice are not touched and stay 0 unless
        /// set. Example: new QuoteOrder() gives an empty Name, a Grouping1List of length 0 and an
        /// ID_QuoteOrder of 0.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (IdBackoffice == null)
            {
                IdBackoffice = string.Empty;
            }

            if (Name == null)
            {
                Name = string.Empty;
            }

            if (CustomerBackofficeId == null)
            {
                CustomerBackofficeId = string.Empty;
            }

            if (CustomerName == null)
            {
                CustomerName = string.Empty;
            }

            if (CustomerAddressName == null)
            {
                CustomerAddressName = string.Empty;
            }

            if (CustomerAddress1 == null)
            {
                CustomerAddress1 = string.Empty;
            }

            if (CustomerAddress2 == null)
            {
                CustomerAddress2 = string.Empty;
            }

            if (CustomerAddress3 == null)
            {
                CustomerAddress3 = string.Empty;
            }

            if (CustomerAddress4 == null)
            {
                CustomerAddress4 = string.Empty;
            }

            if (CustomerStreetNo == null)
            {
                CustomerStreetNo = string.Empty;
            }

            if (CustomerPostcode == null)
            {
                CustomerPostcode = string.Empty;
            }

            if (CustomerTown == null)
            {
                CustomerTown = string.Empty;
            }

            if (CustomerCountry == null)
            {
                CustomerCountry = string.Empty;
            }

            if (CustomerCompanyNo == null)
            {
                CustomerCompanyNo = string.Empty;
            }

            if (WorkplaceAddressName == null)
            {
                WorkplaceAddressName = string.Empty;
            }

            if (WorkplaceAddress1 == null)
            {
                WorkplaceAddress1 = string.Empty;
            }

            if (WorkplaceAddress2 == null)
            {
                WorkplaceAddress2 = string.Empty;
            }

            if (WorkplaceAddress3 == null)
            {
                WorkplaceAddress3 = string.Empty;
            }

            if (WorkplaceAddress4 == null)
            {
                WorkplaceAddress4 = string.Empty;
            }

            if (WorkplaceStreetNo == null)
            {
                WorkplaceStreetNo = string.Empty;
            }

            if (WorkplacePostcode == null)
            {
                WorkplacePostcode = string.Empty;
            }

            if (WorkplaceTown == null)
            {
                WorkplaceTown = string.Empty;
            }

            if (WorkplaceCountry == null)
            {
                WorkplaceCountry = string.Empty;
            }

            if (Grouping1DefaultValue == null)
            {
                Grouping1DefaultValue = string.Empty;
            }

            if (Grouping2DefaultValue == null)
            {
                Grouping2DefaultValue = string.Empty;
            }

            if (Grouping3DefaultValue == null)
            {
                Grouping3DefaultValue = string.Empty;
            }

            if (CustomerSignatureName == null)
            {
                CustomerSignatureName = string.Empty;
            }

            // Date columns also default to an empty string, so on a fresh object CreateDateTime
            // passes DateHelper empty text, not null.
            if (CreateDate == null)
            {
                CreateDate = string.Empty;
            }

            if (StatusChangedDate == null)
            {
                StatusChangedDate = string.Empty;
            }

            if (ValidUntil == null)
            {
                ValidUntil = string.Empty;
            }

            if (RecipientName == null)
            {
                RecipientName = string.Empty;
            }

            if (RecipientEmail == null)
            {
                RecipientEmail = string.Empty;
            }

            if (RecipientPhone == null)
            {
                RecipientPhone = string.Empty;
            }

            if (PlannedStartDate == null)
            {
                PlannedStartDate = string.Empty;
            }

            if (PlannedFinishDate == null)
            {
                PlannedFinishDate = string.Empty;
            }

            if (CustomerReference == null)
            {
                CustomerReference = string.Empty;
            }

            if (Requisition == null)
            {
                Requisition = string.Empty;
            }

            if (MainOrder == null)
            {
                MainOrder = string.Empty;
            }

            if (CustomerDefectDescription == null)
            {
                CustomerDefectDescription = string.Empty;
            }

            if (SignatureDate == null)
            {
                SignatureDate = string.Empty;
            }

            // Blobs get an empty array rather than null, so the GroupingNValues getters pass
            // BlobHelper an empty buffer on a new object.
            if (Grouping1List == null)
            {
                Grouping1List = new byte[0];
            }

            if (Grouping2List == null)
            {
                Grouping2List = new byte[0];
            }

            if (Grouping3List == null)
            {
                Grouping3List = new byte[0];
            }

            if (CustomerSignature == null)
            {
                CustomerSignature = new byte[0];
            }

            if (QuoteReport == null)
            {
                QuoteReport = new byte[0];
            }
        }

        /// <summary>
        /// Marked as the key without AutoIncrement, so the value is not generated and must be set
        /// before insert. An int is never null, so two rows left at the default 0 would claim the
        /// same key.
        /// </summary>
        [PrimaryKey]
        public int ID_QuoteOrder
        {
            get;
            set;
        }

        /// <summary>
        /// The FR_ integers carry no foreign-key attribute, so the mapped table does not enforce
        /// any link for them.
        /// </summary>
        public int FR_Kunde
        {
            get;
            set;
        }

        public int FR_Ansatte
        {
            get;
            set;
        }

        public int FR_Contract
        {
            get;
            set;
        }

        public int FR_Installation
        {
            get;
            set;
        }

        public int FR_AnsattResponsible
        {
            get;
            set;
        }

        /// <summary>
        /// MaxLength sets the declared width of the generated column. SQLite does not enforce
        /// declared string lengths, so longer text can still be stored, and any limit must be
        /// checked by the caller.
        /// </summary>
        [MaxLength(20)]
        public string IdBackoffice
        {
            get;
            set;
        }

        [MaxLength(255)]
        public string Name
        {
            get;
            set;
        }

        [MaxLength(20)]
        public string CustomerBackofficeId
        {
            get;
            set;
        }

        [MaxLength(40)]
        public string CustomerName
        {
            get;
            set;
        }

        [MaxLength(60)]
        public string CustomerAddressName
        {
            get;
            set;
        }

        [MaxLength(40)]
        public string CustomerAddress1
        {
            get;
            set;
        }

        [MaxLength(40)]
        public string CustomerAddress2
        {
            get;
            set;
        }

        [MaxLength(50)]
        public string CustomerAddress3
        {
            get;
            set;
        }

        [MaxLength(50)]
        public string CustomerAddress4
        {
            get;
            set;
        }

        [MaxLength(10)]
        public string CustomerStreetNo
        {
            get;
            set;
        }

        [MaxLength(10)]
        public string CustomerPostcode
        {
            get;
            set;
        }

        [MaxLength(30)]
        public string CustomerTown
        {
            get;
            set;
        }

        /// <summary>
        /// CustomerCountry and WorkplaceCountry are declared only 5 characters wide, the narrowest
        /// text columns here.
        /// </summary>
        [MaxLength(5)]
        public string CustomerCountry
        {
            get;
            set;
        }

        public int CustomerBusiness
        {
            get;
            set;
        }

        [MaxLength(50)]
        public string CustomerCompanyNo
        {
            get;
            set;
        }

        /// <summary>
        /// The latitude and longitude values are ints, so they hold no fractional part.
        /// </summary>
        public int CustomerLatitude
        {
            get;
            set;
        }

        public int CustomerLongitude
        {
            get;
            set;
        }

        [MaxLength(60)]
        public string WorkplaceAddressName
        {
            get;
            set;
        }

        [MaxLength(40)]
        public string WorkplaceAddress1
        {
            get;
            set;
        }

        [MaxLength(40)]
        public string WorkplaceAddress2
        {
            get;
            set;
        }

        [MaxLength(50)]
        public string WorkplaceAddress3
        {
            get;
            set;
        }

        [MaxLength(50)]
        public string WorkplaceAddress4
        {
            get;
            set;
        }

        [MaxLength(10)]
        public string WorkplaceStreetNo
        {
            get;
            set;
        }

        [MaxLength(10)]
        public string WorkplacePostcode
        {
            get;
            set;
        }

        [MaxLength(30)]
        public string WorkplaceTown
        {
            get;
            set;
        }

        [MaxLength(5)]
        public string WorkplaceCountry
        {
            get;
            set;
        }

        public int WorkplaceLatitude
        {
            get;
            set;
        }

        public int WorkplaceLongitude
        {
            get;
            set;
        }

        /// <summary>
        /// GroupingsRequired and the GroupingNInUse values are plain ints. This class applies no
        /// rule tying them to the matching default value or list.
        /// </summary>
        public int GroupingsRequired
        {
            get;
            set;
        }

        public int Grouping1InUse
        {
            get;
            set;
        }

        public int Grouping2InUse
        {
            get;
            set;
        }

        public int Grouping3InUse
        {
            get;
            set;
        }

        [MaxLength(20)]
        public string Grouping1DefaultValue
        {
            get;
            set;
        }

        [MaxLength(20)]
        public string Grouping2DefaultValue
        {
            get;
            set;
        }

        [MaxLength(20)]
        public string Grouping3DefaultValue
        {
            get;
            set;
        }

        /// <summary>
        /// This is the stored form of the first grouping list. Read and write it through
        /// Grouping1Values unless the encoded bytes themselves are needed.
        /// </summary>
        public byte[] Grouping1List
        {
            get;
            set;
        }

        public byte[] Grouping2List
        {
            get;
            set;
        }

        public byte[] Grouping3List
        {
            get;
            set;
        }

        /// <summary>
        /// The signature bytes are stored inline in the row, as QuoteReport is, so loading a
        /// QuoteOrder loads these blobs as well.
        /// </summary>
        public byte[] CustomerSignature
        {
            get;
            set;
        }

        [MaxLength(255)]
        public string CustomerSignatureName
        {
            get;
            set;
        }

        public int FR_MainCategory
        {
            get;
            set;
        }

        public int FR_ExtraCategory1
        {
            get;
            set;
        }

        public int FR_ExtraCategory2
        {
            get;
            set;
        }

        /// <summary>
        /// Status, QuoteOrderType and PricingType are raw ints with no enum mapping in this class.
        /// </summary>
        public int Status
        {
            get;
            set;
        }

        /// <summary>
        /// CreateDate, StatusChangedDate, ValidUntil, PlannedStartDate, PlannedFinishDate and
        /// SignatureDate are text columns. Set them through the matching DateTime wrapper so the
        /// text is what DateHelper produces and reads back.
        /// </summary>
        [MaxLength(255)]
        public string CreateDate
        {
            get;
            set;
        }

        [MaxLength(255)]
        public string StatusChangedDate
        {
            get;
            set;
        }

        [MaxLength(255)]
        public string ValidUntil
        {
            get;
            set;
        }

        [MaxLength(40)]
        public string RecipientName
        {
            get;
            set;
        }

        [MaxLength(255)]
        public string RecipientEmail
        {
            get;
            set;
        }

        [MaxLength(20)]
        public string RecipientPhone
        {
            get;
            set;
        }

        public int FR_TermsOfPayment
        {
            get;
            set;
        }

        public int FR_ReasonToReject
        {
            get;
            set;
        }

        public int FR_RepairCause
        {
            get;
            set;
        }

        public int FR_InstallationServiceLevel
        {
            get;
            set;
        }

        /// <summary>
        /// Changed is an int here, while QuoteOrderHoursAndCosts.Changed is a bool. Both are stored
        /// as integers, so 0 and 1 line up.
        /// </summary>
        public int Changed
        {
            get;
            set;
        }

        public int QuoteOrderType
        {
            get;
            set;
        }

        /// <summary>
        /// FixedPrice is a double, so amounts carry binary floating-point rounding.
        /// </summary>
        public double FixedPrice
        {
            get;
            set;
        }

        public int PricingType
        {
            get;
            set;
        }

        [MaxLength(255)]
        public string PlannedStartDate
        {
            get;
            set;
        }

        [MaxLength(255)]
        public string PlannedFinishDate
        {
            get;
            set;
        }

        public int GroupingForPricing
        {
            get;
            set;
        }

        [MaxLength(50)]
        public string CustomerReference
        {
            get;
            set;
        }

        [MaxLength(50)]
        public string Requisition
        {
            get;
            set;
        }

        [MaxLength(50)]
        public string MainOrder
        {
            get;
            set;
        }

        [MaxLength(255)]
        public string CustomerDefectDescription
        {
            get;
            set;
        }

        public int AmountLimitExceededStatus
        {
            get;
            set;
        }

        public int DocumentDetails
        {
            get;
            set;
        }

        /// <summary>
        /// The report content is kept as a blob in the row, and this class does not interpret its
        /// bytes.
        /// </summary>
        public byte[] QuoteReport
        {
            get;
            set;
        }

        public int FR_Department
        {
            get;
            set;
        }

        [MaxLength(255)]
        public string SignatureDate
        {
            get;
            set;
        }

        /// <summary>
        /// Not stored. Each read parses ValidUntil through DateHelper, and each write replaces
        /// ValidUntil with DateHelper's text for the value, so this property always reflects the
        /// stored column.
        /// </summary>
        [Ignore]
        public DateTime ValidUntilDate
        {
            get
            {
                return DateHelper.ConvertToSqlDate(ValidUntil
                    );
            }

            set
            {
                ValidUntil = DateHelper.ConvertToSqlDateText(value, false);
            }
        }

        /// <summary>
        /// Same round trip as ValidUntilDate, over CreateDate.
        /// </summary>
        [Ignore]
        public DateTime CreateDateTime
        {
            get
            {
                return DateHelper.ConvertToSqlDate(CreateDate
                    );
            }

            set
            {
                CreateDate = DateHelper.ConvertToSqlDateText(value, false);
            }
        }

        /// <summary>
        /// Unlike the non-nullable wrappers, the planned dates go through GetNullableDateTime and
        /// GetDbDateTimeString and are typed DateTime?, so a caller can pass or receive a missing
        /// value.
        /// </summary>
        [Ignore]
        public DateTime? PlannedStartDateTime
        {
            get
            {
                return DateHelper.GetNullableDateTime(PlannedStartDate
                    );
            }

            set
            {
                PlannedStartDate = DateHelper.GetDbDateTimeString(value, false);
            }
        }

        /// <summary>
        /// Mirrors PlannedStartDateTime, over PlannedFinishDate.
        /// </summary>
        [Ignore]
        public DateTime? PlannedFinishDateTime
        {
            get
            {
                return DateHelper.GetNullableDateTime(PlannedFinishDate
                    );
            }

            set
            {
                PlannedFinishDate = DateHelper.GetDbDateTimeString(value, false);
            }
        }

        /// <summary>
        /// Converts StatusChangedDate on every access. Nothing here updates it when Status changes.
        /// </summary>
        [Ignore]
        public DateTime StatusChangedDateTime
        {
            get
            {
                return DateHelper.ConvertToSqlDate(StatusChangedDate
                    );
            }

            set
            {
                StatusChangedDate = DateHelper.ConvertToSqlDateText(value, false);
            }
        }

        /// <summary>
        /// Not stored. Each read decodes Grouping1List with BlobHelper, so repeated reads repeat
        /// the decoding, and a loop should keep the result in a local. To change the values, assign
        /// a whole collection; the setter encodes it back into Grouping1List.
        /// </summary>
        [Ignore]
        public IReadOnlyCollection<GroupingValue> Grouping1Values
        {
            get
            {
                return BlobHelper.GetGroupingsValues(Grouping1List);
            }

            set
            {
                Grouping1List = BlobHelper.GroupingsValuesToByteArray(value);
            }
        }

        /// <summary>
        /// Same encode and decode as Grouping1Values, over Grouping2List.
        /// </summary>
        [Ignore]
        public IReadOnlyCollection<GroupingValue> Grouping2Values
        {
            get
            {
                return BlobHelper.GetGroupingsValues(Grouping2List);
            }

            set
            {
                Grouping2List = BlobHelper.GroupingsValuesToByteArray(value);
            }
        }

        /// <summary>
        /// Same again, over Grouping3List.
        /// </summary>
        [Ignore]
        public IReadOnlyCollection<GroupingValue> Grouping3Values
        {
            get
            {
                return BlobHelper.GetGroupingsValues(Grouping3List);
            }

            set
            {
                Grouping3List = BlobHelper.GroupingsValuesToByteArray(value);
            }
        }

        /// <summary>
        /// Text round trip for SignatureDate. Setting CustomerSignature or CustomerSignatureName
        /// does not set it.
        /// </summary>
        [Ignore]
        public DateTime SignatureDateTime
        {
            get
            {
                return DateHelper.ConvertToSqlDate(SignatureDate
                    );
            }

            set
            {
                SignatureDate = DateHelper.ConvertToSqlDateText(value, false);
            }
        }

    }
}

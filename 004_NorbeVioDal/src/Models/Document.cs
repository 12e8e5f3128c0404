/*
 * Maps a document row to SQLite through sqlite-net. It links the document to other records by
 * integer references and stores its date as text. The constructor runs SetDefaultValuesWhenNull,
 * so the nine string properties start empty. DocDateTime converts DocDate on each access through
 * DateHelper.ConvertToSqlDate and ConvertToSqlDateText, which is a different helper pair from the
 * GetDateTime and GetDbDateTimeString pair used by some other models.
 */
namespace NorbeVio.Dal.Models
{
    using System;

    using Core;

    using Enums;

    using Dal.Interfaces.Base;

    using SQLite;

    public class Document : ISetDefaultValuesWhenNull
    {
        #region Constructors

        public Document()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion

        public void SetDefaultValuesWhenNull()
        {
            if (Name == null) Name = string.Empty;
            if (Comment == null) Comment = string.Empty;
            if (FilePath == null) FilePath = string.Empty;
            if (DocDate == null) DocDate = string.Empty;
            if (KB1 == null) KB1 = string.Empty;
            if (KB2 == null) KB2 = string.Empty;
            if (Fase == null) Fase = string.Empty;
            if (AssetID == null) AssetID = string.Empty;
            if (AssetPropertyID == null) AssetPropertyID = string.Empty;
        }

        /// <summary>
        /// IdDocument has no AutoIncrement, so every new document needs a unique id assigned by the
        /// caller.
        /// </summary>
        [PrimaryKey]
        public Int32 IdDocument { get; set; }
        public Int32 FR_Ordre { get; set; }
        public Int32 FR_Sluttkontroll { get; set; }
        [MaxLength(100)]
        public String Name { get; set; }
        [MaxLength(256)]
        public String Comment { get; set; }
        [MaxLength(256)]
        public String FilePath { get; set; }
        /// <summary>
        /// sqlite-net stores enum properties such as DocType and SyncOperation as integers.
        /// Renumbering the enum members would therefore change the meaning of existing rows.
        /// </summary>
        public DocumentType DocType { get; set; }
        [MaxLength(255)]
        public String DocDate { get; set; }
        public Int32 RecordChanged { get; set; }
        public Int32 FR_Ansatt { get; set; }
        public DocumentSyncOperation SyncOperation { get; set; }
        [MaxLength(50)]
        public String KB1 { get; set; }
        [MaxLength(50)]
        public String KB2 { get; set; }
        [MaxLength(50)]
        public String Fase { get; set; }
        [MaxLength(20)]
        public String AssetID { get; set; }
        [MaxLength(20)]
        public String AssetPropertyID { get; set; }
        public Int32 FR_Installation { get; set; }

        /// <summary> 
        /// Documents is allowed added before FR_Ordre is set
        /// When the offers are completed all documents created for an offer must get FR_QuoteOrder set to the same value as the offer is created.
        /// </summary>
        public Int32 FR_QuoteOrder { get; set; }


        #region extended fields

        /// <summary>
        /// Ignored by sqlite-net. The getter parses DocDate again on every read, so an empty
        /// DocDate is passed to ConvertToSqlDate and that helper decides what comes back.
        /// </summary>
        [Ignore]
        public DateTime DocDateTime
        {
            get
            {
                return DateHelper.ConvertToSqlDate(DocDate);
            }
            set
            {
                DocDate = DateHelper.ConvertToSqlDateText(value);
            }
        }

        #endregion
    }
}

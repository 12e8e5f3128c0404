/*
 * Maps an equipment comment row to SQLite, with integer references, a change flag and an internal
 * marker. The constructor replaces null CommentMessage and CreationDate with empty strings.
 * CreationDateConverted gives a nullable DateTime view over the text date.
 */
namespace NorbeVio.Dal.Models
{
    using System;

    using Core;

    using Enums;

    using Dal.Interfaces.Base;

    using SQLite;

    public class EquipmentComment : ISetDefaultValuesWhenNull
    {
        #region Constructors

        public EquipmentComment()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion

        public void SetDefaultValuesWhenNull()
        {
            if (CommentMessage == null) CommentMessage = string.Empty;
            if (CreationDate == null) CreationDate = string.Empty;
        }

        /// <summary>
        /// The caller assigns this key, as it has no AutoIncrement.
        /// </summary>
        [PrimaryKey]
        public int ID_EquipmentComment { get; set; }
        public int FR_Installation { get; set; }
        public int FR_Ansatte { get; set; }
        [MaxLength(1024)]
        public string CommentMessage { get; set; }
        [MaxLength(255)]
        public string CreationDate { get; set; }
        public EquipmentCommentChangeFlag ChangeFlag { get; set; }
        public bool IsInternal { get; set; }

        #region Extended fields

        /// <summary>
        /// Not a column. Each get parses CreationDate again through DateHelper.GetNullableDateTime,
        /// and each set overwrites it with GetDbDateTimeString text.
        /// </summary>
        [Ignore]
        public DateTime? CreationDateConverted
        {
            get
            {
                return DateHelper.GetNullableDateTime(CreationDate);
            }
            set
            {
                CreationDate = value.GetDbDateTimeString();
            }
        }

        #endregion
    }
}

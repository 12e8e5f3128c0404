/*
 * Maps a sync timestamp row to SQLite. The time is stored as text in LastSyncDateTime and exposed
 * as a DateTime through the ignored LastSyncDateTimeEx property.
 */
namespace NorbeVio.Dal.Models
{
    using System;
    using Core;
    using Interfaces.Base;
    using SQLite;

    public class EquipmentCommentLastSync : ISetDefaultValuesWhenNull
    {
        #region Constructors

        public EquipmentCommentLastSync()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion

        public void SetDefaultValuesWhenNull()
        {
            if (LastSyncDateTime == null) LastSyncDateTime = string.Empty;
        }

        /// <summary>
        /// The key is auto-incremented and FR_Installation has no unique constraint, so several
        /// rows can hold the same installation value.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID_EquipmentCommentLastSync { get; set; }
        public int FR_Installation { get; set; }
        public string LastSyncDateTime { get; set; }

        #region Extended fields

        [Ignore]
        public DateTime LastSyncDateTimeEx
        {
            get
            {
                return DateHelper.GetDateTime(LastSyncDateTime);
            }
            set
            {
                LastSyncDateTime = value.GetDbDateTimeString();
            }
        }

        #endregion
    }
}

/*
 * Maps a checklist default row to SQLite. The constructor sets Name, the only string property, to
 * an empty string when it is null. The other columns are integer references and Boolean flags that
 * start at zero or false.
 */
namespace NorbeVio.Dal.Models
{
    using System;

    using Dal.Interfaces.Base;

    using SQLite;

    public class ChecklistDefault : ISetDefaultValuesWhenNull
    {
        #region Constructors

        public ChecklistDefault()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion

        public void SetDefaultValuesWhenNull()
        {
            if (Name == null) Name = string.Empty;
        }

        /// <summary>
        /// There is no AutoIncrement, so the caller must set the key value before insert.
        /// </summary>
        [PrimaryKey]
        public Int32 ID_InstallationOrderType { get; set; }

        public Int32 FR_Kategori { get; set; }

        public Int32 FR_Installation { get; set; }

        public Int32 FR_SluttkontrollType { get; set; }

        public Boolean OrderTypeIO { get; set; }

        public Boolean OrderTypeRO { get; set; }

        public Boolean OrderTypeALL { get; set; }

        public String Name { get; set; }

        public Boolean CanDeleted { get; set; }

        public Boolean SignatureRequired { get; set; }

        public Boolean AddToAllHMMParticipants { get; set; }

        public Boolean IgnoreAddChecklistOnlyIfDefinedOnInstallation { get; set; }
    }
}

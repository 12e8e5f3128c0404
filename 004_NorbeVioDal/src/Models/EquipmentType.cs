namespace NorbeVio.Dal.Models
{
    using SQLite;

    using Dal.Interfaces.Base;

    /// <summary>
    /// Equipment type. FR_EquipmentType points to another type in the same table.
    /// </summary>
    public class EquipmentType : ISetDefaultValuesWhenNull
    {
        #region Constructors

        public EquipmentType()
        {
            // Makes the prefix strings empty, so the number and name generation starts from empty
            // text and never from null.
            SetDefaultValuesWhenNull();
        }

        #endregion

        public void SetDefaultValuesWhenNull()
        {
            if (Name == null) Name = string.Empty;
            if (Comment == null) Comment = string.Empty;
            if (Manufacturer == null) Manufacturer = string.Empty;
            if (Model == null) Model = string.Empty;
            if (PrefixEquipmentNumber == null) PrefixEquipmentNumber = string.Empty;
            if (PrefixEquipmentName == null) PrefixEquipmentName = string.Empty;
        }

        /// <summary>
        /// Not auto-increment; the key comes from the source data.
        /// </summary>
        [PrimaryKey]
        public int ID_EquipmentType { get; set; }
        public int FR_EquipmentType { get; set; }
        public string Name { get; set; }
        public int Status { get; set; }
        public string Comment { get; set; }
        public int FR_Kategori { get; set; }
        public int FR_Avdeling { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public int WarrantyPeriod { get; set; }

        /// <summary>
        /// Used to generate UniqueEquipmentNumber, it replaces parts on prefix that exist after arrange the prefix of equipment
        /// For example: arranged on inst 3|2|1|3001|
        /// Prefix example: MAS|MAS/3001/1|MAS/3001/2|0
        /// We need to remove the common part so we leave only 1|2|3 for each installation and that full string is added to path for UEN
        /// </summary>
        public string PrefixEquipmentNumber { get; set; }

        /// <summary>
        /// Used to generate EquipmentName.
        /// See comment for <see cref="PrefixEquipmentNumber"/> for more information
        /// </summary>
        public string PrefixEquipmentName { get; set; }
    }
}

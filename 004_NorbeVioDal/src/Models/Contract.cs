/*
 * Maps a contract row to SQLite through sqlite-net. The constructor runs SetDefaultValuesWhenNull,
 * so the seven string properties start empty, while the Boolean and integer properties start at
 * false and zero.
 */
namespace NorbeVio.Dal.Models
{
    using Dal.Interfaces.Base;

    using SQLite;

    public class Contract : ISetDefaultValuesWhenNull
    {
        #region Constructors

        public Contract()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion

        /// <summary>
        /// Covers every string property, including Description, which is declared apart from the
        /// other columns. Non-null values are kept.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (IdBaksystem == null) IdBaksystem = string.Empty;
            if (ContractName == null) ContractName = string.Empty;
            if (DefaultKunderefRO == null) DefaultKunderefRO = string.Empty;
            if (DefaultHovedordreRO == null) DefaultHovedordreRO = string.Empty;
            if (DefaultRekvisisjonRO == null) DefaultRekvisisjonRO = string.Empty;
            if (DefaultMeldingRO == null) DefaultMeldingRO = string.Empty;
            if (Description == null) Description = string.Empty;
        }

        /// <summary>
        /// The key has no AutoIncrement, so the caller supplies ID_Contract. IdBaksystem is a
        /// separate string column and not part of the key.
        /// </summary>
        [PrimaryKey()]
        public int ID_Contract { get; set; }
        public string IdBaksystem { get; set; }
        public string ContractName { get; set; }
        public bool IncludesService { get; set; }
        public bool IncludesRepair { get; set; }
        public int DefaultCategory0RO { get; set; }
        public int DefaultCategory1RO { get; set; }
        public int DefaultCategory10RO { get; set; }
        public int DefaultCategory999RO { get; set; }
        public string DefaultKunderefRO { get; set; }
        public string DefaultHovedordreRO { get; set; }
        public string DefaultRekvisisjonRO { get; set; }
        public string DefaultMeldingRO { get; set; }

        public string Description { get; set; }
    }

}

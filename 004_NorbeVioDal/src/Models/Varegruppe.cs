/*
 * Holds one Varegruppe row for sqlite-net, with its ids, Beskrivelse, Nivaa, VareGruppe,
 * ParentVareGruppe and HasChildren. With no Table attribute, the table takes the class name. The
 * constructor runs SetDefaultValuesWhenNull, so all three string properties start empty.
 */
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class Varegruppe : ISetDefaultValuesWhenNull
    {
        #region Constructors
        public Varegruppe()
        {
            //setting all values
            //default values to avoid any null values
            this.SetDefaultValuesWhenNull();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Set default values for each property than is null
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (this.Beskrivelse == null)
            {
                this.Beskrivelse = string.Empty;
            }
            if (this.VareGruppe == null)
            {
                this.VareGruppe = string.Empty;
            }
            if (this.ParentVareGruppe == null)
            {
                this.ParentVareGruppe = string.Empty;
            }
        }
        #endregion
        #region Properties

        public int ID_Varegruppe { get; set; }

        public int FR_VaregruppeType { get; set; }

        public string Beskrivelse { get; set; }

        public int Nivaa { get; set; }

        /// <summary>
        /// The Column attribute maps this property to the column Varegruppe, whose spelling differs
        /// from the property name only in case.
        /// </summary>
        [Column("Varegruppe")]
        public string VareGruppe { get; set; }

        /// <summary>
        /// Defaults to empty text rather than null, so a row whose parent was never set carries an
        /// empty string.
        /// </summary>
        public string ParentVareGruppe { get; set; }

        public bool HasChildren { get; set; }
        #endregion
    }
}

/*
 * Maps rows of LonnsArtView for sqlite-net and carries the settings of one code: numeric limits
 * named per day, week and month, three grouping rules and a set of bool permissions. Only
 * Beskrivelse and IdBaksystem are strings, and the constructor sets both to empty through
 * SetDefaultValuesWhenNull. No primary key or ignored property is declared, so every property maps
 * to a column of the same name.
 */
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    /// <summary>
    /// The Table attribute names the view. Query results bind to these properties by column name,
    /// and a property with no matching column keeps its default value.
    /// </summary>
    [Table("LonnsArtView")]
    public class VLonnsArt : ISetDefaultValuesWhenNull
    {
        #region Constructors

        public VLonnsArt()
        {
            //setting all values
            //default values to avoid any null values
            SetDefaultValuesWhenNull();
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
            if (this.IdBaksystem == null)
            {
                this.IdBaksystem = string.Empty;
            }
        }

        #endregion

        #region Properties

        public int IdLonn { get; set; }

        public string Beskrivelse { get; set; }

        public int Enhet { get; set; }

        /// <summary>
        /// Typed as SalaryCodeOptions rather than a primitive, so the column value has to convert
        /// to that type when sqlite-net loads the row.
        /// </summary>
        public SalaryCodeOptions Innstillinger { get; set; }

        public string IdBaksystem { get; set; }

        /// <summary>
        /// Belop, MVASats, SatsDefault, SatsMax and the three MaxQuantity values are doubles. The
        /// other numeric settings, MaxTimesPerDay included, are ints.
        /// </summary>
        public double Belop { get; set; }

        public double MVASats { get; set; }

        public int VisForKategori { get; set; }

        public int Kjorebok { get; set; }

        public int UkerFremITid { get; set; }

        public int SatsKreves { get; set; }

        public double SatsDefault { get; set; }

        public double SatsMax { get; set; }

        public int TidKreves { get; set; }

        public int TimerRounding { get; set; }

        public int KjorebokTypeBil { get; set; }

        public int ABAX { get; set; }

        public int ABAXBom { get; set; }

        public int ABAXFerje { get; set; }

        public int ABAXParkering { get; set; }

        public int HoursType { get; set; }

        public int AllowEndBeforeStart { get; set; }

        public int HideQuantity { get; set; }

        public int Grouping1Rule { get; set; }

        public int Grouping2Rule { get; set; }

        public int Grouping3Rule { get; set; }

        public int FR_Kategori { get; set; }

        public int MaxTimesPerDay { get; set; }

        public double MaxQuantityPerDay { get; set; }

        public double MaxQuantityPerWeek { get; set; }

        public double MaxQuantityPerMonth { get; set; }

        /// <summary>
        /// sqlite-net stores these bool properties, and the ones after them, as integer columns
        /// holding 0 or 1.
        /// </summary>
        public bool Akkumuleres { get; set; }

        public bool InfoKreves { get; set; }

        public bool Maskineier { get; set; }

        public bool Annenbruker { get; set; }

        public bool AnnenBrukerLisens { get; set; }

        // Rules 

        public bool MileageAllowed { get; set; }

        public bool TravelTimerAllowed { get; set; }

        public bool WorkTimerAllowed { get; set; }

        public bool TimerAdjustmentAllowed { get; set; }

        public bool BreakTimerAllowed { get; set; }

        #endregion
    }
}

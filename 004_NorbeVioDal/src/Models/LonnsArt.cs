/*
 * Maps one salary-code row for sqlite-net with amounts, VAT rate, required-input flags, rounding
 * and per-day, per-week and per-month limits. Innstillinger is stored as a SalaryCodeOptions enum,
 * and InfoKreves tests one flag in it. Three GroupingRule columns hold a rule for each grouping
 * field. The constructor fills a null Beskrivelse and IdBaksystem with empty strings; every other
 * column is a value type.
 */
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces.Base;
using SQLite;
using System;

namespace NorbeVio.Dal.Models
{
    public class LonnsArt : ISetDefaultValuesWhenNull
    {
        #region Db Columns
        
        [PrimaryKey]
        public Int32 IdLonn { get; set; }
        public String Beskrivelse { get; set; }
        public Int32 Enhet { get; set; }
        /// <summary>
        /// It is stored as the enum's integer value, so any combination of flags is saved as one
        /// number.
        /// </summary>
        public SalaryCodeOptions Innstillinger { get; set; }
        public String IdBaksystem { get; set; }
        public Double Belop { get; set; }
        public Double MVASats { get; set; }
        public Int32 VisForKategori { get; set; }
        public Int32 Kjorebok { get; set; }
        public Int32 UkerFremITid { get; set; }
        public Boolean SatsKreves { get; set; }
        public Double SatsDefault { get; set; }
        public Double SatsMax { get; set; }
        public Boolean TidKreves { get; set; }
        public Int32 TimerRounding { get; set; }
        public Int32 KjorebokTypeBil { get; set; }
        public Int32 ABAX { get; set; }
        public Int32 ABAXBom { get; set; }
        public Int32 ABAXFerje { get; set; }
        public Int32 ABAXParkering { get; set; }
        public Int32 HoursType { get; set; }
        public Int32 AllowEndBeforeStart { get; set; }
        public Int32 HideQuantity { get; set; }

        public GroupingRule Grouping1Rule { get; set; }
        public GroupingRule Grouping2Rule { get; set; }
        public GroupingRule Grouping3Rule { get; set; }

        public Int32 FR_Kategori { get; set; }
        public Int32 MaxTimesPerDay { get; set; }
        public Double MaxQuantityPerDay { get; set; }
        public Double MaxQuantityPerWeek { get; set; }
        public Double MaxQuantityPerMonth { get; set; }

        #endregion

        #region Custom Properties

        /// <summary>
        /// HasFlag is true only when every bit of SalaryCodeOptions.InfoKreves is also set in
        /// Innstillinger. With no setter, it is computed on read and not stored.
        /// </summary>
        public Boolean InfoKreves => Innstillinger.HasFlag(SalaryCodeOptions.InfoKreves);

        #endregion
        
        #region Constructor

        public LonnsArt()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion
        
        #region Custom Methods

        public void SetDefaultValuesWhenNull()
        {
            if (Beskrivelse == null)
                Beskrivelse = string.Empty;

            if (IdBaksystem == null)
                IdBaksystem = string.Empty;
        }

        #endregion
    }
}

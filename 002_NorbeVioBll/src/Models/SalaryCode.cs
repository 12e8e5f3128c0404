/*
 * Maps a stored salary code record into English-named properties. Both copy constructors go
 * through Initialize, which takes a LonnsArt, so the VSalaryCodeView given to the first one is
 * passed on as one. That constructor also fills CategoryName, which the LonnsArt path leaves null.
 * The parameterless constructor leaves every property at its default.
 */
namespace NorbeVio.Bll.Models
{
    using Dal.Enums;
    using Dal.Models;
    using Interfaces;
    using Resource.LocalizedStrings;

    /// <summary>
    /// Salary code model.
    /// </summary>
    public class SalaryCode : ISalaryCodeGroupingsSettings
    {
        public int Id { get; set; }

        public string Description { get; set; }

        public int Unit { get; set; }

        public SalaryCodeSettings Settings { get; set; }

        public string BackofficeId { get; set; }

        public double Amount { get; set; }

        public double VATRate { get; set; }

        public int CategoryView { get; set; }

        public int TravelLog { get; set; }

        public int MaxWeekForward { get; set; }

        public bool RequiredRate { get; set; }

        public double DefaultRate { get; set; }

        public double MaxRate { get; set; }

        public double CustomerPrice { get; set; }

        public bool RequiredTime { get; set; }

        public int TimerRounding { get; set; }

        public int TravelLogCarType { get; set; }

        public int ABAX { get; set; }

        public int ABAXToll { get; set; }

        public int ABAXFerry { get; set; }

        public int ABAXParking { get; set; }

        public int HoursType { get; set; }

        public int AllowEndBeforeStart { get; set; }

        public int HideQuantity { get; set; }

        public GroupingRule Grouping1Rule { get; set; }

        public GroupingRule Grouping2Rule { get; set; }

        public GroupingRule Grouping3Rule { get; set; }

        public int FK_Category { get; set; }

        public int MaxTimesPerDay { get; set; }

        public double MaxQuantityPerDay { get; set; }

        public double MaxQuantityPerWeek { get; set; }

        public double MaxQuantityPerMonth { get; set; }

        public bool InfoRequired { get; set; }

        public string CategoryName { get; set; }

        public SalaryCode()
        {
        }

        /// <summary>
        /// None of the constructors sets LonnsArt, so it stays null until a caller assigns it.
        /// </summary>
        public LonnsArt LonnsArt { get; set; }

        public SalaryCode(VSalaryCodeView original)
        {
            Initialize(original);
            // A null or empty CategoryName on the view is replaced by the localized
            // SharedStrings.Common_OptionNone text; any other value is kept as is.
            CategoryName = !string.IsNullOrEmpty(original.CategoryName) ? original.CategoryName : SharedStrings.Common_OptionNone;
        }

        public SalaryCode(LonnsArt original)
        {         
            Initialize(original);
        }

        /// <summary>
        /// Copies each stored column onto its matching property; a null original throws
        /// NullReferenceException on the first read.
        /// </summary>
        private void Initialize(LonnsArt original)
        {
            Id = original.IdLonn;
            Description = original.Beskrivelse;
            Unit = original.Enhet;
            // The cast does not check that Innstillinger matches a defined SalaryCodeSettings
            // value, so unknown values pass through.
            Settings = (SalaryCodeSettings)original.Innstillinger;
            BackofficeId = original.IdBaksystem;
            Amount = original.Belop;
            VATRate = original.MVASats;
            CategoryView = original.VisForKategori;
            TravelLog = original.Kjorebok;
            MaxWeekForward = original.UkerFremITid;
            RequiredRate = original.SatsKreves;
            DefaultRate = original.SatsDefault;
            MaxRate = original.SatsMax;
            RequiredTime = original.TidKreves;
            TimerRounding = original.TimerRounding;
            TravelLogCarType = original.KjorebokTypeBil;
            ABAX = original.ABAX;
            ABAXToll = original.ABAXBom;
            ABAXFerry = original.ABAXFerje;
            ABAXParking = original.ABAXParkering;
            HoursType = original.HoursType;
            AllowEndBeforeStart = original.AllowEndBeforeStart;
            HideQuantity = original.HideQuantity;
            Grouping1Rule = original.Grouping1Rule;
            Grouping2Rule = original.Grouping2Rule;
            Grouping3Rule = original.Grouping3Rule;
            // CategoryView comes from VisForKategori and FK_Category from FR_Kategori; these are
            // two different source fields.
            FK_Category = original.FR_Kategori;
            MaxTimesPerDay = original.MaxTimesPerDay;
            MaxQuantityPerDay = original.MaxQuantityPerDay;
            MaxQuantityPerWeek = original.MaxQuantityPerWeek;
            MaxQuantityPerMonth = original.MaxQuantityPerMonth;
            InfoRequired = original.InfoKreves;
            // CustomerPrice is filled from Belop, the same column as Amount, so the two start
            // equal and differ only if one is later set on its own.
            CustomerPrice = original.Belop;
        }
    }
}

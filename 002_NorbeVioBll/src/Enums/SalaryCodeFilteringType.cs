/*
 * Salary code filters. The fourteen primary members run from All = 0 to
 * IncomeCategoryHoursTravelLog = 13.
 */
namespace NorbeVio.Bll.Enums
{
    public enum SalaryCodeFilteringType
    {
        All,
        Hours,
        Km,
        HoursTravelLog,
        KmTravelLog,
        Parking,
        TollRoad,
        Ferry,
        TravelTimer,
        WorkTimer,
        BreakTimer,
        Mileage,
        IncomeCategoryHours,
        IncomeCategoryHoursTravelLog,
        /// <summary>
        /// From here on, each member aliases an earlier value; for example, KilometersOnly equals
        /// Mileage (11). Two switch case labels on aliases of the same value do not compile, and
        /// ToString on such a value may return either name.
        /// </summary>
        HoursAndCosts = All,
        KilometersOnly = Mileage,
        AuthorizedSalaryCode = All,
        Break = BreakTimer,
        KilometerTypes = TravelTimer,
        Ordinary = WorkTimer,
        StopTimer_Pause = BreakTimer,
        StopTimer_Travel = TravelTimer,
        StopTimer_Work = WorkTimer,
        OrderHoursAndCosts = All
    }
}

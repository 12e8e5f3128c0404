/*
 * Report periods; Selection is 0, the fixed ranges are 1–5.
 */
namespace NorbeVio.Bll.Enums
{
    public enum HoursSummaryReportPeriod
    {
        Selection,
        Today,
        ThisWeek,
        PreviousWeek,
        LastTwoWeeks,
        LastFourWeeks
    }
}

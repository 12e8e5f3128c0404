/*
 * Report period choices in which None and Weekly are aliases that share the values of Other and
 * ThisWeek.
 */
namespace NorbeVio.Bll.Enums
{
    public enum TimersReportPeriod
    {
        Other,
        Today,
        ThisWeek,
        LastWeek,
        /// <summary>
        /// None and Other are both 0, and Weekly and ThisWeek are both 1, so ToString on either
        /// value may print either name.
        /// </summary>
        None = Other,
        Weekly = ThisWeek
    }
}

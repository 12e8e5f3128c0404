/*
 * Trip period choices 0 to 5. The four names after CurrentWeek alias values 0 to 3.
 */
namespace NorbeVio.Dal.Enums
{
    public enum TripRange
    {
        LastThreeMonths = 0,
        Today = 1,
        ThisWeek = 2,
        LastMonth = 3,
        CurrentMonth = 4,
        CurrentWeek = 5,
        ThreeMonths = LastThreeMonths,
        OneDay = Today,
        OneWeek = ThisWeek,
        OneMonth = LastMonth
    }
}

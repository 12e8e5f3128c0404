/*
 * Distance calculation modes 0 to 2, numbered implicitly after TripDistance.
 */
namespace NorbeVio.Dal.Enums
{
    public enum DistanceCalculationMode
    {
        TripDistance = 0,
        RouteFromOffice,
        LinearDistanceFromOffice
    }
}

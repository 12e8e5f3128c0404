/*
 * Trip kinds valued as TripType members, so casting between them keeps the meaning.
 */
using NorbeVio.Dal.Enums;

namespace NorbeVio.Content.TripDetails
{
    public enum TripMainType
    {
        Business = TripType.WORK,
        Private = TripType.PRIVATE,
        DriversLog = TripType.COMMUTE
    }
}

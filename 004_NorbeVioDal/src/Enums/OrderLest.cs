/*
 * Order states 0 to 3. Udefinert and Ulest alias NotActivated, and Bekreftet aliases Activated.
 */
namespace NorbeVio.Dal.Enums
{
    public enum OrderLest
    {
        NotActivated = 0,
        Activated = 1,
        Deleted = 2,
        Rejected = 3,
        Bekreftet = Activated,
        Udefinert = NotActivated,
        Ulest = NotActivated
    }
}

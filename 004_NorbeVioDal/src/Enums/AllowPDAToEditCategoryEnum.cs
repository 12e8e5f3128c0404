/*
 * Levels of category edit permission, numbered implicitly from zero in declared order.
 */
namespace NorbeVio.Dal.Enums
{
    public enum AllowPDAToEditCategoryEnum
    {
        NotAllowed,
        AllParticipants,
        MainParticipant,
        OfficialInCharge
    }
}

/*
 * A two-way signature lock decision. Allowed is 0 and is the default.
 */
namespace NorbeVio.Dal.Enums
{
    public enum CustomerSignatureLockDecision
    {
        Allowed,
        NotAllowed
    }
}

/*
 * Signature lock settings. ShowWithDefault is another name for CustomerDecides (2).
 */
namespace NorbeVio.Dal.Enums
{
    public enum CustomerSignatureLockOptions
    {
        EntriesAllowed = 0,
        EntriesNotAllowed = 1,
        CustomerDecides = 2,
        ShowWithDefault = CustomerDecides
    }
}

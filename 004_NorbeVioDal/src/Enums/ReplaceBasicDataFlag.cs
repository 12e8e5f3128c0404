/*
 * A single replace flag: 128 to replace, 0 for no replacement.
 */
namespace NorbeVio.Dal.Enums
{
    public enum ReplaceBasicDataFlag
    {
        DoNotReplace = 0,
        Replace = 128,
        ReplaceAllBasicData = Replace
    }
}

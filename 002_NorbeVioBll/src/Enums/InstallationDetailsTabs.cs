/*
 * Installation detail tabs: Equipment is 0 and Comments is 1.
 */
namespace NorbeVio.Bll.Enums
{
    public enum InstallationDetailsTabs
    {
        Equipment,
        Comments
    }
}

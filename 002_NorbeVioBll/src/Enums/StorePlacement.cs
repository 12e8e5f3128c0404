/*
 * Store placement choices; the zero default is NotFound, so an unset value reads as NotFound.
 */
namespace NorbeVio.Bll.Enums
{
    public enum StorePlacement
    {
        NotFound,
        OwnStore,
        DepartmentStore,
        Supplier
    }
}

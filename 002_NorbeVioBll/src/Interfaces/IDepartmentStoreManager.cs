/*
 * Exposes one count, the number of department stores, as an int.
 */
using NorbeVio.Dal.Interfaces;

namespace NorbeVio.Bll.Interfaces
{
    public interface IDepartmentStoreManager
    {
        int GetDepartmentStoreCount();
    }
}

/*
 * Repository contract for VMaterialSearchPicklistPicker, joining the synchronous and asynchronous
 * base interfaces and adding no members.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IMaterialSearchPicklistPickerViewRepository : IBaseRepository<VMaterialSearchPicklistPicker>, IBaseRepositoryAsync<VMaterialSearchPicklistPicker>
    {
    }
}

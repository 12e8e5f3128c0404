/*
 * Serves VMaterialSearchPicklistPicker rows through the base repository alone, with no members of
 * its own.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    internal class MaterialSearchPicklistPickerViewRepository : BaseRepositoryAsync<VMaterialSearchPicklistPicker>, IMaterialSearchPicklistPickerViewRepository
    {
    }
}

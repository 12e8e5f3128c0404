/*
 * Repository for the Models.EquipmentType class, not the enum of the same name, with an
 * availability check.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IEquipmentTypeRepository : IBaseRepository<EquipmentType>
    {
        bool EquipmentTypesAreAvailable();
    }
}

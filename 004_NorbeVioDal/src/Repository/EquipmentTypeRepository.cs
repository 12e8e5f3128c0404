/*
 * Reports whether any EquipmentType row exists by fetching rows through the inherited Get and
 * testing them with Any.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;
using System.Linq;

namespace NorbeVio.Dal.Repository
{
    public class EquipmentTypeRepository : BaseRepositoryAsync<EquipmentType>, IEquipmentTypeRepository   
    {
        public bool EquipmentTypesAreAvailable()
        {
            var resultSet = Get();
            return resultSet.Any();
        }
    }
}

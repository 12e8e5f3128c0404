/*
 * EquipmentComment repository with bulk removal by equipment id, optionally limited to synced
 * comments.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IEquipmentCommentRepository : IBaseRepository<EquipmentComment>
    {
        void RemoveAllByEquipmentId(int equipmentId, bool deleteOnlySyncedComments);
    }
}

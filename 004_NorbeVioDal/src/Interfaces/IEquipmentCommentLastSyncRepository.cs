/*
 * Returns a nullable DateTime, so callers must handle the case where no last sync time is known.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using System;

namespace NorbeVio.Dal.Interfaces
{
    public interface IEquipmentCommentLastSyncRepository : IBaseRepository<EquipmentCommentLastSync>
    {
        DateTime? GetEquipmentLastSyncDateTime(int equipmentId);
    }
}

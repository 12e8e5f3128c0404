/*
 * Looks up the LastSyncDateTime stored in EquipmentCommentLastSync for one installation id, and
 * returns it as a nullable DateTime.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;
using System;

namespace NorbeVio.Dal.Repository
{
    class EquipmentCommentLastSyncRepository : BaseRepositoryAsync<EquipmentCommentLastSync>, IEquipmentCommentLastSyncRepository
    {
        public DateTime? GetEquipmentLastSyncDateTime(int equipmentId)
        {   
            return ExecuteScalar<DateTime>("SELECT LastSyncDateTime FROM EquipmentCommentLastSync WHERE FR_Installation = " + equipmentId);
        }
    }
}

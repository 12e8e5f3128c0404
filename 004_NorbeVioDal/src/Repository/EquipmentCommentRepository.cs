/*
 * Keeps the HasNewLocalComments flag on Installation in step with changes to comments. Create,
 * Update and Remove each run the base operation first, then recompute the flag for the comment's
 * FR_Installation and return the base result. A separate bulk delete by installation can keep
 * comments whose id is not positive.
 */
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;


namespace NorbeVio.Dal.Repository
{
    class EquipmentCommentRepository : BaseRepositoryAsync<EquipmentComment>, IEquipmentCommentRepository
    {
        public override int Create(EquipmentComment item)
        {
            var result = base.Create(item);
            UpdateInstallation(item.FR_Installation);
            return result;
        }

        public override int Update(EquipmentComment item)
        {
            var result = base.Update(item);
            UpdateInstallation(item.FR_Installation);
            return result;
        }

        public override int Remove(EquipmentComment item)
        {
            var result = base.Remove(item);
            UpdateInstallation(item.FR_Installation);
            return result;
        }
        
        public void RemoveAllByEquipmentId(int equipmentId, bool deleteOnlySyncedComments)
        {
            // When deleteOnlySyncedComments is true, only ids above zero are deleted, so rows with
            // zero or negative ids remain.
            var deleteNotSyncedCommentsWhereClause = deleteOnlySyncedComments ? " AND ID_EquipmentComment > 0" : string.Empty;
            var query = string.Format("DELETE FROM EquipmentComment WHERE EquipmentComment.FR_Installation = {0} {1}", equipmentId, deleteNotSyncedCommentsWhereClause);
            Execute(query);
        }
        
        protected void UpdateInstallation(int installationId)
        {
            // EXISTS yields 1 when the installation has at least one comment with a negative id
            // and 0 otherwise. The flag is therefore recomputed in full rather than toggled.
            var query = string.Format("update Installation set HasNewLocalComments = EXISTS (\r\n"
                + "               SELECT 1\r\n"
                + "                 FROM EquipmentComment\r\n"
                + "                WHERE EquipmentComment.FR_Installation = {0} and EquipmentComment.ID_EquipmentComment < 0\r\n"
                + "                LIMIT 1) where Installation.ID_Installation = {1}", 
                installationId, 
                installationId);
            
            Execute(query);
        }
    }
}

/*
 * Comment change states 0 to 2. Edit aliases Changed and Remove aliases Deleted.
 */
namespace NorbeVio.Dal.Enums
{
    public enum EquipmentCommentChangeFlag
    {
        NotChanged = 0,
        Changed = 1,
        Deleted = 2,
        Edit = Changed,
        Remove = Deleted
    }
}

/*
 * Exposes the base async repository for VReceptionPackingListItem through its interface and adds
 * no members.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class ReceptionPackingListItemRepository : BaseRepositoryAsync<VReceptionPackingListItem>, IReceptionPackingListItemRepository
    {
    }
}

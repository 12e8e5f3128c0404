/*
 * Provides order-contact storage wholly through the inherited base repository members and adds
 * none.
 */
#region Using Directives

using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

#endregion

namespace NorbeVio.Dal.Repository
{
    internal class OrderContactRepository : BaseRepositoryAsync<OrderContact>, IOrderContactRepository
    {

    }
}

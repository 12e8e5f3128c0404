/*
 * Read contract for VOrderContacts, returning contacts by order id or by customer id.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    public interface IContactsRepository : IBaseRepository<VOrderContacts>
    {
        List<VOrderContacts> GetOrderContacts(int orderId);
        List<VOrderContacts> GetOrderContactsLinkedToCustomer(int customerId);
    }
}

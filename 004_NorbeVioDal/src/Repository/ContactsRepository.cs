/*
 * Reads rows from the order contacts view filtered either by order (FR_Ordre) or by customer
 * (FR_Kunde), binding the id as a ? parameter. The view name comes from nameof(OrderContactsView).
 */
using System.Collections.Generic;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;


namespace NorbeVio.Dal.Repository
{
    public class ContactsRepository : BaseRepositoryAsync<VOrderContacts>, IContactsRepository
    {
        public List<VOrderContacts> GetOrderContacts(int orderId)
        {
            return GetRows<VOrderContacts>($"SELECT * FROM {nameof(OrderContactsView)} WHERE FR_Ordre = ?", orderId);
        }

        public List<VOrderContacts> GetOrderContactsLinkedToCustomer(int customerId)
        {
            return GetRows<VOrderContacts>($"SELECT * FROM {nameof(OrderContactsView)} WHERE FR_Kunde = ?", customerId);
        }
    }
}

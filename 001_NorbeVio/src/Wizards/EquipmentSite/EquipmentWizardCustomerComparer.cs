using System.Collections.Generic;
using NorbeVio.Bll.Models;

namespace NorbeVio.Wizards.EquipmentSite
{
    /// <summary>
    /// Customers are the same when both id and name match, so the unsaved "none" entry (id 0)
    /// differs from every stored customer.
    /// </summary>
    public class EquipmentWizardCustomerComparer : IEqualityComparer<Customer>
    {
        public bool Equals(Customer x, Customer y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            return x != null && y != null && x.Id == y.Id && x.CustomerName == y.CustomerName;
        }

        public int GetHashCode(Customer obj) => obj?.Id ?? 0;
    }
}

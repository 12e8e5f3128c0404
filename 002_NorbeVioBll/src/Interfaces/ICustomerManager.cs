/*
 * Customer contract: list queries with sorting and search, single lookups, an add from an XML
 * model, counts, and a bulk delete.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.SearchParameters;

namespace NorbeVio.Bll.Interfaces
{
    public interface ICustomerManager
    {
        IEnumerable<CustomerListItemModel> GetCustomerList(SortingInfo sortingInfo, CustomerSearchParameters searchParams, bool useCustomerViewNoEquipments);

        /// <summary>
        /// Every id after customerId defaults to 0, so callers pass only the ids they have.
        /// </summary>
        Customer GetCustomer(int customerId, int installationId = 0, int orderId = 0, int quoteId = 0, int getByID = 0);

        Customer GetCustomer2(int customerId, int orderId);

        void AddCustomer(CustomerXmlModel customerXml);

        /// <summary>
        /// The bool matches the result of UseCustomerViewNoEquipments, which callers can pass in.
        /// </summary>
        int GetCustomerCountForList(bool useCustomerViewNoEquipments);

        int GetCustomerCount();

        /// <summary>
        /// Exposed on its own so that an already loaded sequence can be reordered with a
        /// SortingInfo.
        /// </summary>
        IEnumerable<CustomerListItemModel> SortCustomers(IEnumerable<CustomerListItemModel> entities, SortingInfo sortingInfo);

        /// <summary>
        /// Returns a Task and is the only asynchronous member of this interface.
        /// </summary>
        Task DeleteAllCustomer();

        bool UseCustomerViewNoEquipments();

        CustomerListItemModel GetCustomerForList(int customerId);
    }
}

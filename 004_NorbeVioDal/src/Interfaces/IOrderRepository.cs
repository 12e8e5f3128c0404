using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    /// <summary>
    /// Exposes both synchronous and asynchronous access to the same Ordre table.
    /// </summary>
    public interface IOrderRepository : IBaseRepositoryAsync<Ordre>, IBaseRepository<Ordre>
    {
        /// <summary>
        /// Looks up a single order by its numeric id, unlike GetOrderByOrderNumber, which takes a
        /// string number.
        /// </summary>
        Ordre GetOrder(int orderId);

        /// <summary>
        /// Returns order with specified order number
        /// </summary>
        /// <param name="orderNumber">Order number</param>
        /// <returns><see cref="Ordre"/></returns>
        Ordre GetOrderByOrderNumber(string orderNumber);

        int GetEventsCount(int orderId);

        /// <summary>
        /// Flags the order as locally changed.
        /// </summary>
        void MarkOrderAsChanged(int orderId);

        /// <summary>
        /// UnfinishOrder reverses this.
        /// </summary>
        void MarkOrderAsFinished(int orderId);

        void UnfinishOrder(int orderId);

        bool IsCustomerSignatureRequired(int orderId);

        /// <summary>
        /// Updates order start and finish dates by the dates of the earliest and the latest order events
        /// </summary>
        void UpdateOrderStartAndFinishDates(int orderid);

        /// <summary>
        /// Returns the order's IdBaksystem value as a string.
        /// </summary>
        string GetIdBaksystem(int orderId);

        /// <summary>
        /// Returns order installation id linked to order specified by <paramref name="orderId"/>
        /// </summary>
        /// <param name="orderId">Order id</param>
        /// <returns>Order installation id</returns>
        int GetOrderInstallationId(int orderId);
                
        /// <summary>
        /// Returns list of order ids assigned to <see cref="OrderInstallation"/>s that match <paramref name="searchText"/>.
        /// The method searches in description and name of <see cref="OrderInstallation"/>
        /// </summary>
        /// <param name="searchText">Text to search</param>
        /// <returns>
        /// List pf order ids assigned to <see cref="OrderInstallation"/>s that match input search text.
        /// Note: list of int is returned instead of list of string or similar types because results 
        /// will be used in conjunction with other query parameters to filter list of orders.
        /// </returns>
        List<int> SearchOrdersByInstallation(string searchText);
    }
}

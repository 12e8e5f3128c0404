/*
 * Description contract: sorted VDescriptionList rows per order or per quote, single lookups, the
 * first description of an order or quote, save and delete.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IDescriptionManager
    {
        IEnumerable<VDescriptionList> GetDescriptionsForOrder(int orderId, SortingFieldId sortingId, SortingOrder sortingOrder);

        IEnumerable<VDescriptionList> GetDescriptionsForQuotes(int quoteId, SortingFieldId sortingId, SortingOrder sortingOrder);

        /// <summary>
        /// The same id can be read as a DescriptionModel here or as a view row through
        /// GetVDescriptionList.
        /// </summary>
        DescriptionModel GetDescription(int descriptionId);

        VDescriptionList GetVDescriptionList(int descriptionId);

        DescriptionModel GetFirstDescriptionForOrder(int orderId);

        DescriptionModel GetFirstDescriptionForQuote(int quoteId);

        /// <summary>
        /// Returns a sequence of ints rather than a single id.
        /// </summary>
        IEnumerable<int> SaveDescription(DescriptionModel descriptionModel);

        void Delete(int descriptionId);
    }
}

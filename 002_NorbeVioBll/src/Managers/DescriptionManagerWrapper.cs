using System;
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using NorbeVio.Dal.Models;
using NorbeVio.Bll.Enums;

namespace NorbeVio.Bll.Managers
{
    /// <summary>
    /// Forwards every call to a DescriptionManager made by the factory; _lazy comes from
    /// ContainerObjectWrapper and is created on first use.
    /// </summary>
    public class DescriptionManagerWrapper : ContainerObjectWrapper<IDescriptionManager>, IDescriptionManager
    {
        /// <summary>
        /// Gets the descriptions for the order and sorts them based on criteria
        /// </summary>
        /// <param name="orderId">the order id</param>
        /// <param name="sortingId">the sorting id</param>
        /// <param name="sortingOrder">the sorting order</param>
        /// <returns>a sorted enumerable</returns>
        public IEnumerable<VDescriptionList> GetDescriptionsForOrder(int orderId, SortingFieldId sortingId,
                                                      SortingOrder sortingOrder)
        {
            // Sorting and filtering happen in the wrapped manager; this call only forwards the
            // arguments.
            return _lazy.Value.GetDescriptionsForOrder(orderId,sortingId,sortingOrder);
        }

        /// <summary>
        /// Gets the descriptions for the quotes and sorts them based on criteria
        /// </summary>
        /// <param name="quoteId"></param>
        /// <param name="sortingId">the sorting id</param>
        /// <param name="sortingOrder">the sorting order</param>
        /// <returns>a sorted enumerable</returns>
        public IEnumerable<VDescriptionList> GetDescriptionsForQuotes(int quoteId, SortingFieldId sortingId,
                                                      SortingOrder sortingOrder)
        {
            return _lazy.Value.GetDescriptionsForQuotes(quoteId, sortingId, sortingOrder);
        }

        public DescriptionModel GetDescription(int descriptionId)
        {
            return _lazy.Value.GetDescription(descriptionId);
        }
        public VDescriptionList GetVDescriptionList(int descriptionId)
        {
            return _lazy.Value.GetVDescriptionList(descriptionId);
        }

        public DescriptionModel GetFirstDescriptionForOrder(int orderId)
        {
            return _lazy.Value.GetFirstDescriptionForOrder(orderId);
        }

        public DescriptionModel GetFirstDescriptionForQuote(int quoteId)
        {
            return _lazy.Value.GetFirstDescriptionForQuote(quoteId);
        }

        /// <summary>
        /// Returns the ids created or updated by the wrapped manager, including one per split
        /// piece.
        /// </summary>
        public IEnumerable<int> SaveDescription(DescriptionModel descriptionModel)
        {
            return _lazy.Value.SaveDescription(descriptionModel);
        }

        public void Delete(int descriptionId)
        {
            _lazy.Value.Delete(descriptionId);
        }


        /// <summary>
        /// The factory is passed to the base class, which uses it to create the wrapped manager.
        /// </summary>
        public DescriptionManagerWrapper(Func<IDescriptionManager> factory) : base(factory)
        {
        }
    }
}

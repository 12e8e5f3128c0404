/*
 * Two plain data holders for the checklist manager: one carries the free text of a checklist
 * search, and the other bundles an order, its lock view and two flags returned when checking
 * whether an order's checklist is locked.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using Unity;

namespace NorbeVio.Bll.Managers
{
    public class ChecklistSearchParameters
    {
        public ChecklistSearchParameters(string searchText)
        {
            SearchText = searchText;
        }
        public string SearchText { get; set; }
    }

    public class OrderChecklistLockedResult
    {
        public Ordre Order { get; set; }
        public VOrderLock OrderLock { get; set; }
        public bool IsFreeOrLocked { get; set; }
        /// <summary>
        /// Only this flag is get-only, so it is fixed once by the constructor.
        /// </summary>
        public bool IsOrderOwner { get; }

        public OrderChecklistLockedResult(Ordre order, VOrderLock orderLock, bool isFreeOrLocked, bool isOrderOwner)
        {
            Order = order;
            OrderLock = orderLock;
            IsFreeOrLocked = isFreeOrLocked;
            IsOrderOwner = isOrderOwner;
        }
    }
}

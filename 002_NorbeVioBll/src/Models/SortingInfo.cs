/*
 * Holds the chosen sort field and direction; unlike SortingField, both stay settable after
 * construction.
 */
namespace NorbeVio.Bll.Models
{
    using Enums;

    public class SortingInfo
    {
        public SortingFieldId SortingId { get; set; }

        public SortingOrder SortingOrder { get; set; }

        public SortingInfo(SortingFieldId sortingId, SortingOrder sortingOrder) 
        { 
            SortingId = sortingId;
            SortingOrder = sortingOrder;
        }
    }
}

/*
 * Sort options whose values are taken directly from SortingFieldId order-list fields.
 */
using NorbeVio.Bll.Enums;

namespace NorbeVio.Content.SignLaterItems
{
    public enum SignLaterSortingIds
    {
        SortBy_Number = SortingFieldId.OrderList_OrderNumber,
        SortBy_Name = SortingFieldId.OrderList_OrderName
    }
}

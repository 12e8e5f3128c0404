/*
 * Remembers the three grouping values last used on one order.
 */
namespace NorbeVio.Bll.Models
{
    public class LastUsedGroupingValuesForOrder
    {
        /// <summary>
        /// Public fields rather than properties; all four can be changed after construction.
        /// </summary>
        public int OrderId;
        public string Grouping1;
        public string Grouping2;
        public string Grouping3;

        public LastUsedGroupingValuesForOrder(int orderId, string grouping1, string grouping2, string grouping3)
        {
            OrderId = orderId;
            Grouping1 = grouping1;
            Grouping2 = grouping2;
            Grouping3 = grouping3;
        }
    }
}

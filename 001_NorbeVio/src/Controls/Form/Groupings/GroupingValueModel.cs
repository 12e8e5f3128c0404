/*
 * Copies a data-layer grouping value's four text fields once at construction; later changes to the
 * source object don't show here.
 */
using NorbeVio.Dal.Models;

namespace NorbeVio.Controls.Form.Groupings
{
    public class GroupingValueModel
    {
        public string Value { get; set; }

        public string Parent { get; set; }

        public string Description { get; set; }

        public string FixedPrice { get; set; }

        public GroupingValueModel(GroupingValue groupingValue)
        {
            Value = groupingValue.Value;
            Parent = groupingValue.Parent;
            Description = groupingValue.Description;
            FixedPrice = groupingValue.FixedPrice;
        }
    }
}

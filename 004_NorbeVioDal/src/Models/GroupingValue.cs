/*
 * Holds four related strings, set through its only constructor. Because it has no parameterless
 * constructor, serializers or mappers that need one cannot create it.
 */
namespace NorbeVio.Dal.Models
{
    using System;

    using DevTools;

    [SkipInit]
    public class GroupingValue
    {
        public GroupingValue(string value, string parent, string description, string fixedPrice)
        {
            Value = value;
            Parent = parent;
            Description = description;
            FixedPrice = fixedPrice;
        }

        public String Value { get; set; }
        public String Parent { get; set; }
        public String Description { get; set; }
        public String FixedPrice { get; set; }
    }
}

/*
 * One allowed value of a grouping field, with a description, fixed price, a value it depends on
 * and a lock flag.
 */
namespace NorbeVio.Bll.Models
{
    public class GroupingValueModel
    {
        public string Value { get; set; }
        public string Description { get; set; }
        public double FixedPrice { get; set; }
        public string DependOnValue { get; set; }
        public bool IsLocked { get; set; }

        public GroupingValueModel(string value, string description)
        {
            Value = value;
            Description = description;
        }

        /// <summary>
        /// Memberwise copy; every member is a string, double or bool, so the copy shares no mutable
        /// state with the source.
        /// </summary>
        public GroupingValueModel Clone()
        {
            return (GroupingValueModel)MemberwiseClone();
        }
    }
}

/*
 * Converts grouping values between BlobParser's row format and GroupingValue objects. Reading goes
 * from bytes or XML, through BlobParser.ParseBlob, to string rows, and each row becomes one
 * GroupingValue. Writing turns each value into a four-field row and serializes the rows with
 * BlobParser.SaveArrayToString. The byte form is that string passed through
 * BlobParser.DecodeByteArray.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Dal.Models;
using NorbeVio.Core.Helpers;

namespace NorbeVio.Dal.Core
{
    public class BlobHelper
    {
        public static IReadOnlyCollection<GroupingValue> GetGroupingsValues(byte[] values)
        {
            return GetGroupingsValues(BlobParser.ParseBlob(values, true));
        }

        public static IReadOnlyCollection<GroupingValue> GetGroupingsValues(string xml)
        {
            return GetGroupingsValues(BlobParser.ParseBlob(xml, true));
        }

        /// <summary>
        /// A null sequence gives an empty string rather than a serialized empty array.
        /// </summary>
        public static string GroupingsValuesToString(IEnumerable<GroupingValue> values)
        {
            return values != null
                ? BlobParser.SaveArrayToString(values.Select(v => new[] { v.Value, v.Parent, v.Description, v.FixedPrice }).ToArray(), true)
                : string.Empty;
        }

        public static byte[] GroupingsValuesToByteArray(IEnumerable<GroupingValue> values)
        {
            // A null input reaches DecodeByteArray as an empty string.
            return BlobParser.DecodeByteArray(GroupingsValuesToString(values));
        }

        /// <summary>
        /// Rows may carry one to four fields, and missing trailing fields become empty strings; for
        /// example, the row ["A","B"] yields GroupingValue("A","B","",""). Rows with zero or more
        /// than four fields match no case and are dropped without error.
        /// </summary>
        private static IReadOnlyCollection<GroupingValue> GetGroupingsValues(string[][] blobListItems)
        {
            var groupingValues = new List<GroupingValue>();
            foreach (var item in blobListItems)
            {
                switch (item.Length)
                {
                    case 1:
                        groupingValues.Add(new GroupingValue(item[0], string.Empty, string.Empty, string.Empty));
                        break;

                    case 2:
                        groupingValues.Add(new GroupingValue(item[0], item[1], string.Empty, string.Empty));
                        break;

                    case 3:
                        groupingValues.Add(new GroupingValue(item[0], item[1], item[2], string.Empty));
                        break;

                    case 4:
                        groupingValues.Add(new GroupingValue(item[0], item[1], item[2], item[3]));
                        break;
                }
            }

            return groupingValues;
        }
    }
}

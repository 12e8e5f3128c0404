/*
 * Holds a value together with a dependent value. ToString returns Value unchanged, including null,
 * since nothing defaults it.
 */
namespace NorbeVio.Dal.Models
{
    using System;

    using DevTools;

    [SkipInit]
    public class CommonItemListValue
    {
        public String Value { get; set; }
        public String DependencyValue { get; set; }

        public override string ToString()
        {
            return Value;
        }
    }
}

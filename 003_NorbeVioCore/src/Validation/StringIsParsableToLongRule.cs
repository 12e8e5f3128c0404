/*
 * Passes only strings that Int64.TryParse accepts, then discards the parsed number.
 */
using System;

namespace NorbeVio.Core.Validation
{
    public class StringIsParsableToLongRule: IValidationRule<string>
    {
        public string ValidationMessage { get; set; }

        public bool Check(string value)
        {
            long longval;
            // Null, empty, non-numeric and out-of-range text all fail here.
            return Int64.TryParse(value, out longval);
        }
    }
}

/*
 * Combines several bound booleans into one. All must be true by default or with "and", any with
 * "or"; a comma list of operators is applied in order.
 */
using System;
using System.Globalization;
using System.Linq;
using NorbeVio.Extensions;

namespace NorbeVio.Converters
{
    public class MultiBoolConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any null value gives false before the parameter is read. With "and" or "or",
            // non-bool values are skipped, and an empty array gives true for "and".
            if (values.Any(x => x == null)) return false;
            if (parameter == null || parameter.ToString().Equals("and", StringComparison.OrdinalIgnoreCase))
            {
                return values.OfType<bool>().All(x => x);
            }

            if (parameter.ToString().Equals("or", StringComparison.OrdinalIgnoreCase))
            {
                return values.OfType<bool>().Any(x => x);
            }


            var logicalOperators = parameter.ToString().Split(',');
            if (logicalOperators.Length < 2) throw new ArgumentException("At least two logical operator need to be specified if comma is used in converter parameter expression");
            if (values.Length < 3) throw new ArgumentException("At least three boolean values need to be specified if comma is used in converter parameter expression");

            var result = (bool)values[0];
            var operatorIndex = 0;
            // Evaluated left to right with no precedence. Any operator other than "or" acts as
            // "and", and the last one is reused when values outnumber operators. Example: true,
            // false, true with "and,or" gives false, then true.
            for (var a = 1; a < values.Length; a++)
            {
                if(logicalOperators[operatorIndex].Equals("or", StringComparison.OrdinalIgnoreCase))
                {
                    result = result || (bool)values[a];
                }
                else
                {
                    result = result && (bool)values[a];
                }


                if (operatorIndex < logicalOperators.Length - 1)
                {
                    operatorIndex++;
                }

                
            }

            return result;
        }

       
    }
}

/*
 * Fails a value when the supplied comparer judges it equal to one forbidden value.
 */
using System;
using System.Collections.Generic;

namespace NorbeVio.Core.Validation
{
    public class IsNotSpecificValueRule<T> : IValidationRule<T>
    {
        public T SpecificValue { get; }
        public IEqualityComparer<T> Comparer { get; }

        public string ValidationMessage { get; set; }

        public IsNotSpecificValueRule(T invalidValue, IEqualityComparer<T> equalityComparer)
        {
            SpecificValue = invalidValue;
            Comparer = equalityComparer;
        }

        /// <summary>
        /// Null cannot serve as the forbidden value: a null SpecificValue makes every check throw
        /// ArgumentException instead of returning a result.
        /// </summary>
        public bool Check(T value)
        {
            if (SpecificValue != null)
            {
                return !Comparer.Equals(SpecificValue, value);
            }

            throw new ArgumentException("Validation check began with no specified value to avoid");
        }
    }
}

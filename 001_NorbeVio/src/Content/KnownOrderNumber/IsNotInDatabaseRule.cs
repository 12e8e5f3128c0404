/*
 * Validation rule that passes when a lookup function finds nothing for the value's string form, so
 * a value the lookup already knows fails the check.
 */
using System;
using NorbeVio.Core.Validation;

namespace NorbeVio.Content.KnownOrderNumber
{
    public class IsNotInDatabaseRule<T> : IValidationRule<T>
    {
        private readonly Func<string, object> _getFunc;

        public string ValidationMessage { get; set; }

        public IsNotInDatabaseRule(Func<string, object> getFunc)
        {
            _getFunc = getFunc;
        }

        public bool Check(T value)
        {
            // A null value passes without calling the lookup.
            if (value == null)
            {
                return true;
            }

            var stringValue = value.ToString();

            // Any non-null lookup result means the value already exists, so the check fails.
            return _getFunc(stringValue) == null;
        }
    }
}

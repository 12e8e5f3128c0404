/*
 * Passes or fails a value by running a caller-supplied search predicate; blacklist mode inverts
 * the predicate's answer.
 */
using System;

namespace NorbeVio.Core.Validation
{
    public class ListContainsValidationRule<T> : IValidationRule<T>
    {
        public ListContainsValidationRule(Func<T, bool> searchFunction, bool blacklistMode)
        {
            _blacklistMode = blacklistMode;
            SearchFunction = searchFunction;
        }

        public ListContainsValidationRule(Func<T, bool> searchFunction, string validationMessage, bool blacklistMode)
            : this(searchFunction, blacklistMode)
        {
            ValidationMessage = validationMessage;
        }

        public Func<T, bool> SearchFunction { get; }
    
        public string ValidationMessage { get; set; }

        private bool _blacklistMode;

        /// <summary>
        /// Null values and empty strings always pass, so this rule does not enforce presence. For
        /// any other value, whitelist mode passes when the predicate returns true. With a predicate
        /// testing membership in {"a","b"} in blacklist mode, "a" fails and "c" passes.
        /// </summary>
        public bool Check(T value)
        {
            if (value is string)
            {
                var stringValue = value as string;

                if (string.IsNullOrEmpty(stringValue) || string.IsNullOrEmpty(stringValue))
                {
                    return true;
                }
            }

            if (value != null)
            {
                if (_blacklistMode)
                {
                    return !SearchFunction.Invoke(value);
                }

                return SearchFunction.Invoke(value);
            }
            return true;
        }
    }
}

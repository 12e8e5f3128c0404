/*
 * Wraps an arbitrary predicate as a validation rule, so Validatable.AddRule can accept a lambda
 * directly.
 */
using System;

namespace NorbeVio.Core.Validation
{
    public class CustomValidationRule<T> : IValidationRule<T>
    {
        private readonly Func<T, bool> _validationFunc;

        public string ValidationMessage { get; set; }

        /// <summary>
        /// ValidationMessage stays null here, and a failing check then adds a null entry to
        /// Validatable.Errors.
        /// </summary>
        public CustomValidationRule(Func<T, bool> validationFunc)
        {
            _validationFunc = validationFunc;
        }

        public CustomValidationRule(Func<T, bool> validationFunc, string validationMessage)
        {
            _validationFunc = validationFunc;
            ValidationMessage = validationMessage;
        }

        public bool Check(T value)
        {
            return _validationFunc.Invoke(value);
        }
    }
}

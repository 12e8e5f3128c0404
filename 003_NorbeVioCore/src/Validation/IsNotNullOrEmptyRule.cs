/*
 * Rejects null values and, for strings, values that are empty or whitespace only.
 */
namespace NorbeVio.Core.Validation
{
    public class IsNotNullOrEmptyRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public IsNotNullOrEmptyRule()
        {
        }

        public IsNotNullOrEmptyRule(string validationMessage)
        {
            ValidationMessage = validationMessage;
        }

        public bool Check(T value)
        {
            // Any non-null non-string passes, so value types always pass because they are never
            // null.
            var isValid = value != null;
            if (isValid
                && value is string)
            {
                isValid = !string.IsNullOrWhiteSpace((value as string));
            }
            return isValid;
        }
    }
}

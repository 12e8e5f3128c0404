/*
 * Caps string length, with the limit itself allowed.
 */
namespace NorbeVio.Core.Validation
{
    public class MaxLengthValidationRule : IValidationRule<string>
    {
        public string ValidationMessage { get; set; }

        public int CharacterLimit { get; }

        public MaxLengthValidationRule(int characterLimit, string message)
        {
            CharacterLimit = characterLimit;
            ValidationMessage = message;
        }

        public bool Check(string value)
        {
            // With a limit of 5, "abcde" passes and "abcdef" fails; null or empty always passes.
            return string.IsNullOrEmpty(value) || !(value.Length > CharacterLimit);
        }
    }
}

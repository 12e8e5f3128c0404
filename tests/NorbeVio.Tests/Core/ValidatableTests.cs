/*
 * Checks Validatable<string> with a required rule and a maximum length of 5: which rule breaks,
 * which errors are listed, and when IsValidChanged fires.
 */
using NorbeVio.Core.Validation;
using Xunit;

namespace NorbeVio.Tests.Core
{
    public class ValidatableTests
    {
        private static Validatable<string> NameField()
        {
            return new Validatable<string>()
                .AddRule(new IsNotNullOrEmptyRule<string>("Name is required"))
                .AddRule(new MaxLengthValidationRule(5, "Name is too long"));
        }

        [Fact]
        public void BlankValueBreaksTheRequiredRule()
        {
            var field = NameField();

            // A value of only spaces counts as empty. Its length of 3 is within the limit, so only
            // the required error is listed.
            field.Value = "   ";

            Assert.False(field.IsValid);
            Assert.Equal(new[] { "Name is required" }, field.Errors);
        }

        [Fact]
        public void ValueLongerThanTheLimitBreaksOnlyTheMaxLengthRule()
        {
            var field = NameField();
            // Exactly 5 characters is still valid, so the limit is inclusive.
            field.Value = "abcde";
            Assert.True(field.IsValid);

            field.Value = "abcdef";

            Assert.False(field.IsValid);
            Assert.Equal(new[] { "Name is too long" }, field.Errors);
        }

        [Fact]
        public void IsValidChangedFiresOnlyWhenValidityFlips()
        {
            var field = NameField();
            var changes = 0;
            field.IsValidChanged += (sender, e) => changes++;

            field.Value = "ab";
            field.Value = "abc";
            field.Value = "abcdefg";
            field.Value = "abcdefgh";

            // Two changes mean the field starts invalid. "ab" flips it to valid (1), "abc" keeps
            // it valid, "abcdefg" flips it to invalid (2), and "abcdefgh" stays invalid.
            Assert.Equal(2, changes);
        }
    }
}

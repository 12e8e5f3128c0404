/*
 * Checks the shared resource strings. Every public static string property must have non-empty
 * neutral text, and a counted text must include its number.
 */
using System.Linq;
using System.Reflection;
using NorbeVio.Resource.LocalizedStrings;
using Xunit;

namespace NorbeVio.Tests.Core
{
    public class SharedStringsTests
    {
        [Fact]
        public void EveryKeyHasNeutralText()
        {
            // GetValue(null) reads each static property. Only string properties are checked, so
            // other static members are skipped.
            var missing = typeof(SharedStrings).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string) && string.IsNullOrEmpty((string)p.GetValue(null)))
                .Select(p => p.Name)
                .ToList();

            Assert.Empty(missing);
            // A spot check that the neutral text is the English one.
            Assert.Equal("About", SharedStrings.About_Title);
        }

        [Fact]
        public void CountedTextShowsTheCount()
        {
            // The resolver picks between the singular and plural texts by the count. The test only
            // checks that 17 appears in the result.
            var text = new LingvoNumericResolver().Resolve(17, SharedStrings.MenuItem_NumberOrders_Si, SharedStrings.MenuItem_NumberOrders_Pl);

            Assert.Contains("17", text);
        }
    }
}

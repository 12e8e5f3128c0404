using System;

namespace NorbeVio.Properties
{
    /// <summary>
    /// Marks a member that formats a string, using the parameter named by
    /// <see cref="FormatParameterName"/> as the format pattern.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Delegate |
                    AttributeTargets.Property)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        /// <summary>
        /// formatParameterName names the parameter that holds the format pattern.
        /// </summary>
        public StringFormatMethodAttribute([NotNull] string formatParameterName)
        {
            FormatParameterName = formatParameterName;
        }

        [NotNull]
        public string FormatParameterName { get; private set; }
    }
}

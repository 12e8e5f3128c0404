using System;
using Xamarin.Forms;

namespace NorbeVio.Controls
{   
    /// <summary>
    /// Business class for showing historical infos (if available) on recommendations, control checklist questions or devices
    /// </summary>
    public class HistoricalInfo
        {
        /// <summary>
        /// Date
        /// </summary>
        public DateTime? Date { get; set; }

        /// <summary>
        /// Value (i.e. Compliance status)
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Measuring value (i.e. Level)
        /// </summary>
        public double? MeasuringValue { get; set; }

        /// <summary>
        /// Unit of measurement value
        /// </summary>
        public string MeasuringValueUnit { get; set; }

        /// <summary>
        /// Information text
        /// </summary>
        public string InfoText => GetInfoText();

        /// <summary>
        /// Comment
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Builds the information text
        /// </summary>
        private string GetInfoText()
        {
            // A null Date formats as an empty string, so the text can start with " - ".
            string result = string.Format("{0:dd.MM.yyyy}", Date);
            if (!string.IsNullOrEmpty(Value))
            {
                result = $"{result} - {Value}";
            }
            // Zero is treated like a missing measurement and left out of the text.
            if (MeasuringValue != null && MeasuringValue != 0)
            {
                // Uses the current culture for the number; a null unit leaves a trailing space,
                // e.g. "3.5 bar".
                result += $" - { MeasuringValue.ToString() + " " + MeasuringValueUnit }";
            }

            // Comment is never part of this text.
            return result;
        }
    }
}

/*
 * Plain holder for a free-text note plus an optional numeric measurement; the parameterless
 * constructor leaves both unset, meaning null.
 */
using NorbeVio.Dal.DevTools;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    public class MeassuringInfo
    {
        public MeassuringInfo()
        {
        }

        public MeassuringInfo(string additionalInfo, double? measuringValue)
        {
            AdditionalInfo = additionalInfo;
            MeasuringValue = measuringValue;
        }

        public string AdditionalInfo { get; set; }
        public double? MeasuringValue { get; set; }
    }
}

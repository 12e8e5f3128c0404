/*
 * Carries the passenger count, the passenger distance text and display values into the passenger
 * editor, and returns the edits through SubmitCallback.
 */
using System;

namespace NorbeVio.Content.HoursAndCostsDetails
{
    public class DriverLogPassengerParams
    {
        public string MilageUnitText { get; set; }
        public double Amount { get; set; }
        public Boolean IsEnabledGeneral { get; set; }
        public int PassengerCount { get; set; }
        public string PassengerListKm { get; set; }
        public Action<DriverLogPassengerParams> SubmitCallback { get; set; }
    }
}

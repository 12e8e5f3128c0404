/*
 * A mutable parameter object for a driver log page. It holds trip details, passenger and trailer
 * data, display flags, recently used purposes, and a callback that takes a DriverLogMainParams.
 */
using System;
using System.Collections.Generic;

namespace NorbeVio.Content.HoursAndCostsDetails
{
    public class DriverLogMainParams
    {
        public bool IsEnabledGeneral { get; set; }

        public bool IsDriverLogPrivateFieldsVisible { get; set; }

        public double Amount { get; set; }

        public string MilageUnitText { get; set; }

        public string Purpose { get; set; }

        public string FromAddress { get; set; }

        public string ToAddress { get; set; }

        public double BadRoadKm { get; set; }

        public string Comment { get; set; }

        public string PassengerListKm { get; set; }

        public int PassengerCount { get; set; }

        public int Trailer { get; set; }

        public double TrailerKm { get; set; }

        public string TrailerComment { get; set; }

        public Action<DriverLogMainParams> SubmitCallback { get; set; }

        public List<string> DriversLogLastUsedPurposeList { get; set; }
    }
}

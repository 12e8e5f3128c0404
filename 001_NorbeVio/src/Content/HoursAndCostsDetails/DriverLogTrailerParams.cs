/*
 * Holds the trailer settings passed between screens: edit permission, unit label, amount, comment,
 * trailer distance, and a callback that takes an instance of this type.
 */
using System;

namespace NorbeVio.Content.HoursAndCostsDetails
{
    public class DriverLogTrailerParams
    {
        public bool IsEnabledGeneral
        {
            get;
            set;
        }

        public string MilageUnitText
        {
            get;
            set;
        }

        public double Amount
        {
            get;
            set;
        }

        public string TrailerComment
        {
            get;
            set;
        }

        public double TrailerKm
        {
            get;
            set;
        }

        public Action<DriverLogTrailerParams> SubmitCallback
        {
            get;
            set;
        }

    }
}

/*
 * Carries the arguments for opening an hours-and-costs details page: the view mode, optional
 * order, record and task ids, the absence flag, travel-log trips, and a preset quantity, salary
 * code and groupings. The constructor stores them, and FromHoursUrl builds an Add-mode set from a
 * parsed hours URL. Quantity, SalaryCode, the groupings and ModelId are fixed at construction,
 * while the mode, ids and trips stay settable.
 */
using NorbeVio.Dal.Models.TravelLog;
using NorbeVio.Services.UrlHandlingService;
using System.Collections.Generic;

namespace NorbeVio.Content.HoursAndCostsDetails
{
    public class HoursAndCostDetailsParams
    {
        public HoursAndCostDetailsParams(
            ViewMode mode,
            int? orderId = null,
            int? id = null,
            bool isAbsence = false,
            IEnumerable<TravelLogTrip> travelLogTrips = null,
            bool forceToCreateNewRecord = false,
            int? myTaskId = null, 
            double quantity = 0, 
            int salaryCode = 0,
            string grouping1 = null,
            string grouping2 = null,
            string grouping3 = null,
            bool isAmountNotZero = false)
        {
            Mode = mode;
            OrderId = orderId;
            ModelId = id;
            IsAbsence = isAbsence;
            TravelLogTrips = travelLogTrips;
            ForceToCreateNewRecord = forceToCreateNewRecord;
            MyTaskId = myTaskId;
            Quantity = quantity;
            SalaryCode = salaryCode;
            Grouping1 = grouping1;
            Grouping2 = grouping2;
            Grouping3 = grouping3;
            // A record moved to another order with an amount leaves a negative entry behind, so
            // the moved one is saved as a new record.
            if (isAmountNotZero)
            {
                // This only ever turns the flag on; when isAmountNotZero is false the
                // forceToCreateNewRecord argument stands as given.
                ForceToCreateNewRecord = true;
            }
        }

        public bool IsAbsence { get; set; }
        public int? OrderId { get; set; }
        public int? ModelId { get; }
        public ViewMode Mode { get; set; }
        public IEnumerable<TravelLogTrip> TravelLogTrips { get; set; }
        public int? MyTaskId{ get; set; }
        public double Quantity { get; }
        public int SalaryCode { get; }
        public string Grouping1 { get; }
        public string Grouping2 { get; }
        public string Grouping3 { get; }
        public static HoursAndCostDetailsParams FromHoursUrl(UrlParseResultHours hoursUrl)
        {
            // The second positional argument is the order id. The record id is left null, and
            // forceToCreateNewRecord and isAmountNotZero default to false, so the result never
            // forces a new record.
            return new(ViewMode.Add, hoursUrl.OrderId,
                isAbsence: false,
                travelLogTrips: null,
                myTaskId: null,
                quantity: hoursUrl.Quantity,
                salaryCode: hoursUrl.SalaryCode,
                grouping1: hoursUrl.Grouping1,
                grouping2: hoursUrl.Grouping2,
                grouping3: hoursUrl.Grouping3);
        }
        /// <summary>
        /// defines if on submit, it should always create a new Record instead of updating an certain Record.
        /// </summary>
        public bool ForceToCreateNewRecord { get; private set; }
    }
}

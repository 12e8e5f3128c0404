/*
 * Holds one hours-or-cost line on an order: employee, salary code, date and amount, grouping
 * values, driving-log and kilometre details, price and cost with their origins, and timesheet
 * display fields. Apart from ToString and Copy it is a plain set of mutable properties.
 */
using NorbeVio.Dal.Enums;
using System;

namespace NorbeVio.Bll.Models
{
    public class HoursAndCost
    {
        public int Id { get; set; }
        public int OrderId { get; set; }
        public int EmployeeId { get; set; }
        public int SalaryCodeId { get; set; }
        public DateTime Date { get; set; }
        public double Amount { get; set; }
        public string Grouping1 { get; set; }
        public string Grouping2 { get; set; }
        public string Grouping3 { get; set; }
        public bool Locked { get; set; }
        public string LocalId { get; set; }
        public string Info { get; set; }
        public double AntallFaktura { get; set; }
        public string FromTime { get; set; }
        public string ToTime { get; set; }
        public int VoucherExists { get; set; }
        public string Purpose { get; set; }
        public string DriverLogVisitedPerson { get; set; }
        public string FromAddress { get; set; }
        public int PassengerCount { get; set; }
        public int Trailer { get; set; }
        public int BadRoad { get; set; }
        public string DriverLogInfo { get; set; }
        public string ToAddress { get; set; }

        public double Rate { get; set; }
        public int FK_SignedHours { get; set; }
        /// <summary>
        /// Null (or MinValue, as read from the database) when the line has no times.
        /// </summary>
        public DateTime? StartTime { get; set; }
        public DateTime? StopTime { get; set; }
        public string RealStartTime { get; set; }
        public string RealStopTime { get; set; }
        public double StartKmStand { get; set; }
        public double StopKmStand { get; set; }
        public int FK_Appointment { get; set; }
        public string PassengerListKm { get; set; }
        public double TrailerKm { get; set; }
        public string TrailerComment { get; set; }
        public double BadRoadKm { get; set; }
        public int InvoiceCostType { get; set; }
        public int FK_Installation { get; set; }
        public double Price { get; set; }
        /// <summary>
        /// Price and Cost each carry an origin enum next to the value.
        /// </summary>
        public EPriceOriginCostElement PriceOrigin { get; set; }
        public double Cost { get; set; }
        public ECostOriginCostElement CostOrigin { get; set; }
        public int FK_IncomeCategory { get; set; }
        public double PriceBasis { get; set; }
        public double PriceDiscount { get; set; }

        public override string ToString()
        {
            // Compact text with id, employee, salary code and amount, e.g. "Id: 7 Employee: 3
            // SalaryCode: 12 Amount: 7.5 " including the trailing space.
            return $"Id: {Id} Employee: {EmployeeId} SalaryCode: {SalaryCodeId} Amount: {Amount} ";
        }

        public string TimelistOrderNumber { get; set; }
        public string TimelistCustomerName { get; set; }
        public string TimelisteWorkplaceAddress { get; set; }
        public bool TimelisteSignable { get; set; }
        public string Grouping1Description { get; set; }
        public string Grouping2Description { get; set; }
        public string Grouping3Description { get; set; }

        /// <summary>
        /// Shallow memberwise copy; every member is a value type, nullable date, enum or string, so
        /// changing the copy's properties does not alter the original.
        /// </summary>
        public HoursAndCost Copy()
        {
            return (HoursAndCost)this.MemberwiseClone();
        }
    }
}

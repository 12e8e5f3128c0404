/*
 * Row of TMSTimerGetRunningTimer holding one timer. It carries start and stop times as text and
 * the ids of the linked order, employee, task, salary code and installation. It also holds
 * mileage, position and free-text fields.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    [TableAttribute("TMSTimerGetRunningTimer")]
    public class VTMSRunningTimer
    {
        public int IdTimer { get; set; }
        /// <summary>
        /// All four times are strings, so parsing and comparing them is left to the caller.
        /// </summary>
        public string StartTime { get; set; }
        public string StopTime { get; set; }
        public string RealStartTime { get; set; }
        public string RealStopTime { get; set; }
        public int FR_Order { get; set; }
        public int FR_Employee { get; set; }
        public int FR_Task { get; set; }
        public int FR_SalaryCode { get; set; }
        public int Type { get; set; }
        public double StartMileage { get; set; }
        public double StopMileage { get; set; }
        /// <summary>
        /// Longitude and Latitude are ints, unlike the double coordinates elsewhere, so any
        /// fraction in the source column is lost.
        /// </summary>
        public int Longitude { get; set; }
        public int Latitude { get; set; }
        public double OdometerReading { get; set; }
        public string KB1 { get; set; }
        public string KB2 { get; set; }
        public string Fase { get; set; }
        public string Info { get; set; }
        public string OrdreNummer { get; set; }
        public string KundeNavn { get; set; }
        public string GPSTimestamp { get; set; }
        public int FR_Installation { get; set; }
    }
}

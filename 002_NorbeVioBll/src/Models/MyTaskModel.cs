/*
 * Turns a VTaskList row into a task entry holding dates, subject, location, status, order number,
 * work-address fields, customer name, order id and employee reference. The parameterless
 * constructor leaves every value at its default for callers to fill in.
 */
using NorbeVio.Dal.Models;
using System;
using System.Threading.Tasks;

namespace NorbeVio.Bll.Models
{
    public class MyTaskModel
    {
        public MyTaskModel() { }

        public MyTaskModel(VTaskList myTask)
        {
            AppointmentId = myTask.ID_Appointment;
            StartDate = myTask.StartDateTime;
            FinishDate = myTask.FinishDateTime;
            Subject = myTask.Subject;
            Location = myTask.Location;
            Description = myTask.Description;
            // A direct cast, so a stored number outside the enum's named values passes through as
            // an unnamed value instead of failing.
            MyTaskStatus = (AppointmentTaskStatus)myTask.TaskStatus;
            // DisplayOrderNumber wins; only when it is null or empty does Ordrenummer show. For
            // example, DisplayOrderNumber "" and Ordrenummer "123" give "123".
            Ordrenummer = string.IsNullOrEmpty(myTask.DisplayOrderNumber) ? myTask.Ordrenummer : myTask.DisplayOrderNumber;
            ArbAdresseNavn = myTask.ArbAdresseNavn;
            Arbeidssted = myTask.Arbeidssted;
            ArbGateNummer = myTask.ArbGateNummer;
            ArbAdresse2 = myTask.ArbAdresse2;
            ArbAdresse3 = myTask.ArbAdresse3;
            ArbPostnr = myTask.ArbPostnr;
            ArbPoststed = myTask.ArbPoststed;
            ArbAdresse4 = myTask.ArbAdresse4;
            ShowIncalendar = myTask.ShowIncalendar;
            KundeNavn = myTask.KundeNavn;
            OrderId = myTask.FR_Ordre;
            FrAnsatt = myTask.FR_Ansatt;
            // The actual dates come from the view's converted properties and can be null, unlike
            // StartDate and FinishDate.
            ActualStartDate = myTask.ActualStartDateConverted;
            ActualFinishDate = myTask.ActualEndDateConverted;
        }

        public int OrderId { get; set; }
        public int AppointmentId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime FinishDate { get; set; }
        public string Subject { get; set; }
        public string Location { get; set; }
        public string Description { get; set; }
        public AppointmentTaskStatus MyTaskStatus { get; set; }
        public string KundeNavn { get; set; }
        public int ShowIncalendar { get; set; }
        public string ArbAdresse4 { get; set; }
        public string ArbPoststed { get; set; }
        public string ArbPostnr { get; set; }
        public string ArbAdresse3 { get; set; }
        public string ArbAdresse2 { get; set; }
        public string ArbGateNummer { get; set; }
        public string Arbeidssted { get; set; }
        public string ArbAdresseNavn { get; set; }
        public string Ordrenummer { get; set; }
        public int FrAnsatt { get; set; }
        public DateTime? ActualStartDate { get; set; }
        public DateTime? ActualFinishDate { get; set; }
    }
}

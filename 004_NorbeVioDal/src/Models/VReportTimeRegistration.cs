/*
 * Reads time registration rows from TMSReportView and shapes them for XML output: the raw flag and
 * time columns are marked XmlIgnore, while RegistrationType folds the seven flags into one enum
 * value.
 */
using System;
using System.Xml.Serialization;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.DevTools;
using NorbeVio.Dal.Enums;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    [TableAttribute("TMSReportView")]
    public class VReportTimeRegistration
    {
        /// <summary>
        /// Ignore keeps the computed times out of the column mapping; each read converts StartTime
        /// or StopTime through DateHelper again.
        /// </summary>
        [Ignore]
        public DateTime StartDateTime => DateHelper.GetDateTime(StartTime);

        [Ignore]
        public DateTime StopDateTime => DateHelper.GetDateTime(StopTime);

        /// <summary>
        /// SQLite.Ignore keeps this off the view columns. The first flag that is set wins, checked
        /// in the order Travel, Work, Break, StartDay, EndDay, Holiday, Sickness; for example,
        /// Travel and Work both true gives Travel, and no flag set gives Unknown.
        /// </summary>
        [SQLite.Ignore]
        public TimeRegistrationType RegistrationType
        {
            get
            {
                if (Travel)
                    return TimeRegistrationType.Travel;

                if (Work)
                    return TimeRegistrationType.Work;

                if (Break)
                    return TimeRegistrationType.Break;

                if (StartDay)
                    return TimeRegistrationType.StartDay;

                if (EndDay)
                    return TimeRegistrationType.EndDay;

                if (Holiday)
                    return TimeRegistrationType.Holiday;

                if (Sickness)
                    return TimeRegistrationType.Sickness;

                return TimeRegistrationType.Unknown;
            }
            // The XML serializer writes only properties with a public setter; assigned values are not kept.
            set { }
        }

        [XmlIgnore]
        public bool Travel { get; set; }

        [XmlIgnore]
        public bool Work { get; set; }

        [XmlIgnore]
        public bool Break { get; set; }

        [XmlIgnore]
        public bool StartDay { get; set; }

        [XmlIgnore]
        public bool EndDay { get; set; }

        [XmlIgnore]
        public bool Holiday { get; set; }

        [XmlIgnore]
        public bool Sickness { get; set; }

        /// <summary>
        /// SalaryCodeID is written to the XML, while SalaryCodeIdBaksystem is marked XmlIgnore.
        /// </summary>
        public int SalaryCodeID { get; set; }

        [XmlIgnore]
        public string SalaryCodeIdBaksystem { get; set; }

        public string SalaryCodeDescription { get; set; }

        /// <summary>
        /// StartTime and StopTime are raw text kept for the table mapping and hidden from XML;
        /// StartDateTime and StopDateTime are computed from them.
        /// </summary>
        [XmlIgnore]
        public string StartTime { get; set; }

        [XmlIgnore]
        public string StopTime { get; set; }

        public double Duration { get; set; }

        public string OrderNumber { get; set; }

        public string CustomerName { get; set; }

        public bool IncludeInDayTotal { get; set; }

        public bool CurrentlyRunning { get; set; }

    }
}

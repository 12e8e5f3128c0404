/*
 * Describes an event row tied to an order, persisted through SQLite with the table shape taken
 * from the public properties. Text columns are set to empty strings on construction. Two date
 * values are stored as strings and exposed as nullable DateTime wrappers through DateHelper. Two
 * durations are stored as whole seconds and exposed as TimeSpan wrappers. Properties marked Ignore
 * are not persisted, so CalculatedEventTime and EstimatedCalculation live only in memory.
 */
using System;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class OrderEvent : ISetDefaultValuesWhenNull
    {
        public OrderEvent()
        {
            SetDefaultValuesWhenNull();
        }

        /// <summary>
        /// Replaces only null text properties with empty strings and leaves non-null values
        /// untouched. The constructor runs it, but setters can make a property null again, so it
        /// can be called any number of times to restore the empty-string defaults.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (SpecificEventTime == null)
            {
                SpecificEventTime = string.Empty;
            }

            if (StatusChangedDate == null)
            {
                StatusChangedDate = string.Empty;
            }

            if (EventName == null)
            {
                EventName = string.Empty;
            }

            if (Description == null)
            {
                Description = string.Empty;
            }

            if (TemplateName == null)
            {
                TemplateName = string.Empty;
            }
        }

        /// <summary>
        /// Not mapped to a column, so any value set here is lost when the row is saved and read
        /// back.
        /// </summary>
        [Ignore]
        public DateTime CalculatedEventTime { get; set; }

        [Ignore]
        public bool EstimatedCalculation { get; set; }

        /// <summary>
        /// Backed by the SpecificEventTime string column. Reads parse that string via DateHelper,
        /// and writes replace the whole string with DateHelper's database format.
        /// </summary>
        [Ignore]
        public DateTime? SpecificEventDateTime
        {
            get => DateHelper.GetNullableDateTime(SpecificEventTime);
            set => SpecificEventTime = DateHelper.GetDbDateTimeString(value, false);
        }

        [Ignore]
        public DateTime? StatusChangedDateTime
        {
            get => DateHelper.GetNullableDateTime(StatusChangedDate);
            set => StatusChangedDate = DateHelper.GetDbDateTimeString(value, false);
        }

        /// <summary>
        /// Backed by Deadline in seconds. The setter truncates fractions, so 1.5 minutes (90.4
        /// seconds) stores 90 and reads back as exactly 90 seconds.
        /// </summary>
        [Ignore]
        public TimeSpan DeadlineTime
        {
            get { return TimeSpan.FromSeconds(this.Deadline); }
            set { Deadline = (int)value.TotalSeconds; }
        }

        [Ignore]
        public TimeSpan WarningTime
        {
            // The same truncation applies here: the getter returns whole seconds only.
            get { return TimeSpan.FromSeconds(this.Warning); }
            set { Warning = (int)value.TotalSeconds; }
        }
        
        [PrimaryKey]
        public int ID_OrderEvent { get; set; }

        public int FR_EventDefinition { get; set; }

        public int FR_StatusChangedBy { get; set; }

        public int FR_Order { get; set; }

        public int Status { get; set; }

        /// <summary>
        /// The string length limits in these attributes define the SQLite column size; they are not
        /// checked in this class.
        /// </summary>
        [MaxLength(255)]
        public string SpecificEventTime { get; set; }

        [MaxLength(255)]
        public string StatusChangedDate { get; set; }

        public int FR_ReasonForDismissal { get; set; }

        public int RecordChanged { get; set; }

        public int ID_OrderEventTemplate { get; set; }

        public int Sequence { get; set; }

        [MaxLength(8192)]
        public string EventName { get; set; }

        [MaxLength(8192)]
        public string Description { get; set; }

        public EventType EventType { get; set; }

        public int Deadline { get; set; }

        public int Warning { get; set; }

        public int EventMayFinishByOfficialInCharge { get; set; }

        public int EventMayFinishByMainParticipant { get; set; }

        public int EventMayFinishByAllParticipants { get; set; }

        public int DatesMayBeChangedByOfficialInCharge { get; set; }

        public int DatesMayBeChangedByMainParticipant { get; set; }

        public int DatesMayBeChangedByAllParticipants { get; set; }

        public int HideEventOnMobile { get; set; }

        [MaxLength(40)]
        public string TemplateName { get; set; }

        public int Origin { get; set; }
    }
}

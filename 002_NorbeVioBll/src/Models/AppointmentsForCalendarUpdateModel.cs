/*
 * A plain data carrier: every member is an auto-property with no validation or defaults, so unset
 * strings stay null and both identifiers stay zero until a caller fills them.
 */
using NorbeVio.Dal.Enums;

namespace NorbeVio.Bll.Models
{
    /// <summary>
    /// An appointment with the order, customer and work location data written into the device
    /// calendar. The dates keep the database text form.
    /// </summary>
    public class AppointmentsForCalendarUpdateModel
    {
        public int AppointmentId { get; set; }
        public int OrderId { get; set; }
        public string OrderNumber { get; set; }
        public string StartDate { get; set; }
        public string FinishDate { get; set; }
        public string Subject { get; set; }
        public string Location { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Typed by the enum from the data-access layer, which is why that namespace is imported.
        /// </summary>
        public AppointmentChangeFlag ChangeFlag { get; set; }
        public string CustomerName { get; set; }
        public string ContactName { get; set; }
        public string ContactPhone { get; set; }
        public string ContactMobile { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// A single string, so any combining of several descriptions happens before it is set.
        /// </summary>
        public string OrderDescriptions { get; set; }
        public string WorkLocationName { get; set; }
        /// <summary>
        /// Nothing links this to the street, second address line, postal code or town; each is set
        /// on its own.
        /// </summary>
        public string WorkLocationAddress { get; set; }
        public string WorkLocationStreet { get; set; }
        public string WorkLocationAddress2 { get; set; }
        public string WorkLocationPostalCode { get; set; }
        public string WorkLocationTown { get; set; }
    }
}

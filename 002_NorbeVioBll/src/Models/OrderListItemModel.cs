/*
 * Row model for an order list. It holds identifiers, customer and installation data, status, slack
 * and work dates, work-location address, coordinates, phone numbers, and category and sort fields,
 * all set from outside. Only IsStatusFinished and IsFinished are computed, and they read State and
 * FinishedNotSigned on each access, so they follow later changes to either.
 */
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using System;

namespace NorbeVio.Bll.Models
{
    public class OrderListItemModel
    {
        public int Id { get; set; }
        public string Requisition { get; set; }
        public string OrderDescriptionLine { get; set; }
        public string CustomerName { get; set; }
        public int RouteSequence { get; set; }
        public int PrioritySetting { get; set; }
        public DateTime ReceivedDate { get; set; }
        /// <summary>
        /// The signature dates are nullable, unlike ReceivedDate, so an unsigned order can be told
        /// apart from a signed one.
        /// </summary>
        public DateTime? SignatureDateUser { get; set; }
        public DateTime? SignatureDateCustomer { get; set; }
        public int KundeSignaturNoneReason { get; set; }
        public string OrderNumber { get; set; }
        public OrderStatus State { get; set; }
        public string InstallationName { get; set; }
        public string PriorityID { get; set; }
        public string BackofficeId { get; set; }
        public int InstallationID { get; set; }
        public string OrderName { get; set; }
        public bool RushOrder { get; set; }
        public Dal.Enums.EquipmentType InstallationEquipmentType { get; set; }
        public int InstallationOrigin { get; set; }
        public OrderType Type { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Pre-slack, start, post-slack and finish are separate values, and nothing here checks
        /// that they are in order.
        /// </summary>
        public DateTime PreSlackDate { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime PostSlackDate { get; set; }
        public DateTime FinishDate { get; set; }
        public bool IsActive { get; set; }
        public string WorkLocationName { get; set; }
        public string WorkLocationAddress { get; set; }
        public string WorkLocationStreet { get; set; }
        public string WorkLocationAddress2 { get; set; }
        public string WorkLocationAddress3 { get; set; }
        public string WorkLocationPostalCode { get; set; }
        public string WorkLocationTown { get; set; }
        public string WorkLocationCountry { get; set; }
        public string WorkLocationAddress4 { get; set; }
        public bool FinishedNotSigned { get; set; }
        /// <summary>
        /// True for the four finished states OrderRepository.MarkOrderAsFinished stores; all other
        /// states count as unfinished.
        /// </summary>
        public bool IsStatusFinished
        {
            get
            {
                return State is OrderStatus.OrderStatusNewNoNumberFinished or OrderStatus.OrderStatusNewNumberFinished or OrderStatus.OrderStatusFinishedTA or OrderStatus.OrderStatusFinishedEM;

            }
        }
        /// <summary>
        /// Either source is enough. State OrderStatusFinishedTA with FinishedNotSigned false gives
        /// true, and any other state with FinishedNotSigned true also gives true.
        /// </summary>
        public bool IsFinished => FinishedNotSigned || IsStatusFinished;
        /// <summary>
        /// Latitude and Longitude are integers, so fractional degrees cannot be stored as-is.
        /// </summary>
        public int Latitude { get; set; }
        public int Longitude { get; set; }
        public string WorkPlace { get; set; }
        public bool IsMainParticipant { get; set; }
        public int Elementer { get; set; }
        public bool IsFree { get; set; }
        public bool ShowInCalendar { get; set; }
        public int OrderCategory { get; set; }
        public int Extra1Category { get; set; }
        public int Extra2Category { get; set; }
        public string MainOrder { get; set; }
        public InstallationStatus InstallationStatus { get; set; }
        public bool InternalOrder { get; set; }
        public bool OrderInExtraFolder { get; set; }
        /// <summary>
        /// The sort keys are kept apart from the displayed number and address, so sorting can
        /// differ from what is shown.
        /// </summary>
        public string SortOrderNumber { get; set; }
        public string SortAddress1 { get; set; }
        public string SortAddress2 { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public bool SmsOrder { get; set; }
    }
}

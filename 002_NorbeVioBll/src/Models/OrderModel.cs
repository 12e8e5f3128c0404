/*
 * Holds one order's data for the business layer as a mutable bag of settable properties, with a
 * few computed views on top. The constructor fills the six grouping collections with empty lists,
 * so a new instance can read the merged Grouping1Values to Grouping3Values without null checks.
 * AllParticipants and OverallParticipantsCount both combine MainParticipant, OtherParticipants and
 * NewParticipants, and both treat a missing part as empty. IsFinished is derived from
 * FinishedNotSigned and State. Order can be assigned only from inside the assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Converters;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models
{
    public class OrderModel
    {
        /// <summary>
        /// The three merged grouping properties call Union on these collections, and Union throws
        /// on a null source, so none of the six may later be set to null. Starting them empty makes
        /// a fresh model return empty merged lists rather than failing.
        /// </summary>
        public OrderModel()
        {
            FixedGrouping1Values = new List<GroupingValue>();
            FixedGrouping2Values = new List<GroupingValue>();
            FixedGrouping3Values = new List<GroupingValue>();
            EditableGrouping1Values = new List<GroupingValue>();
            EditableGrouping2Values = new List<GroupingValue>();
            EditableGrouping3Values = new List<GroupingValue>();
        }

        /// <summary>
        /// The internal setter means only code in this assembly can attach the underlying Ordre.
        /// Other callers can read it but not replace it.
        /// </summary>
        public Ordre Order { get; internal set; }

        public int Id { get; set; }

        public string Requisition { get; set; }

        public string OrderDescriptionLine { get; set; }

        public string CustomerReference { get; set; }

        public string CustomerName { get; set; }

        public int RouteSequence { get; set; }

        public int PrioritySetting { get; set; }

        public string ReceivedDate { get; set; }

        public int PriorityCategoryId { get; set; }

        public DateTime? OrderDate { get; set; }

        public DateTime? SignatureDateUser { get; set; }

        public DateTime? SignatureDateCustomer { get; set; }

        public int KundeSignaturNoneReason { get; set; }

        public string OrderNumber { get; set; }

        /// <summary>
        /// IsFinished reads this value, so changing State can flip IsFinished even when
        /// FinishedNotSigned is false.
        /// </summary>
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
        /// This date is non-nullable, unlike StartDate and FinishDate, so a model where it was
        /// never assigned holds DateTime.MinValue rather than null.
        /// </summary>
        public DateTime PreSlackDate { get; set; }

        public DateTime? StartDate { get; set; }

        /// <summary>
        /// This date is non-nullable like PreSlackDate, so an unassigned value is DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime PostSlackDate { get; set; }

        public DateTime? FinishDate { get; set; }

        public bool IsActive { get; set; }

        public int RepairCauseId { get; set; }

        public bool IsMainParticipant { get; set; }

        public int Elementer { get; set; }

        public bool IsFree { get; set; }

        public bool ShowInCalendar { get; set; }

        public int ContractId { get; set; }

        /// <summary>
        /// When this is true, IsFinished is true whatever State holds.
        /// </summary>
        public bool FinishedNotSigned { get; set; }

        public int OrderCategory { get; set; }

        public int Extra1Category { get; set; }

        public int Extra2Category { get; set; }

        /// <summary>
        /// Finished means FinishedNotSigned is set or State is one of the four finished statuses
        /// that OrderRepository.MarkOrderAsFinished stores.
        /// </summary>
        public bool IsFinished =>
            FinishedNotSigned || State is OrderStatus.OrderStatusNewNoNumberFinished or OrderStatus.OrderStatusNewNumberFinished or OrderStatus.OrderStatusFinishedTA or OrderStatus.OrderStatusFinishedEM;

        public bool PlannedAtOffice { get; set; }

        /// <summary>
        /// May be null. AllParticipants then leaves it out, and OverallParticipantsCount counts it
        /// as zero.
        /// </summary>
        public ParticipantItemModel MainParticipant { get; set; }

        /// <summary>
        /// The constructor does not initialise this list, so it can be null. Both participant
        /// aggregates treat null as an empty list.
        /// </summary>
        public List<ParticipantItemModel> OtherParticipants { get; set; }

        /// <summary>
        /// This can also be null, and both participant aggregates treat it as empty.
        /// </summary>
        public List<ParticipantItemModel> NewParticipants { get; set; }

        /// <summary>
        /// Each read builds a new list: the main participant first, then the other participants,
        /// then the new ones. Adding to or removing from the returned list does not change the
        /// model. Duplicates are kept, so a participant present in both OtherParticipants and
        /// NewParticipants appears twice. Example: a main participant, two others and a null
        /// NewParticipants give a list of three.
        /// </summary>
        public List<ParticipantItemModel> AllParticipants
        {
            get
            {
                var participants = new List<ParticipantItemModel>();

                if (MainParticipant != null)
                    participants.Add(MainParticipant);

                if (OtherParticipants != null)
                    participants.AddRange(OtherParticipants);

                if (NewParticipants != null)
                    participants.AddRange(NewParticipants);

                return participants;
            }
        }

        /// <summary>
        /// Returns the same number as AllParticipants.Count without building a list. Example: a
        /// null MainParticipant, one other and two new participants give 0 + 1 + 2 = 3.
        /// </summary>
        public int OverallParticipantsCount
        {
            get
            {
                int overallParticipantsCount = 0;

                // The null-conditional counts with ?? 0 keep a null list from throwing and count
                // it as zero.
                overallParticipantsCount = (NewParticipants?.Count ?? 0) + (OtherParticipants?.Count ?? 0) +
                                           (MainParticipant != null ? 1 : 0);

                return overallParticipantsCount;
            }
        }

        public bool MakeOrderConfirmation { get; set; }

        public bool CreateFreeOrder { get; set; }

        public string MainOrder { get; set; }

        public int DateFromParticipiant { get; set; }

        public string DocumentText1 { get; set; }

        public string DocumentText2 { get; set; }

        public int DocumentInfo { get; set; }

        public string DocumentText3 { get; set; }

        public int Invoice { get; set; }

        public int FixPrice { get; set; }

        public int OfficialInChargeId { get; set; }

        public string CustomerDefectDescription { get; set; }

        public int InstallationServiceLevelId { get; set; }

        public bool BusinessCustomer { get; set; }

        public int CustomerId { get; set; }

        public string CompanyNumber { get; set; }

        public string Email { get; set; }

        public string WorkLocationName { get; set; }

        public string WorkLocationAddress { get; set; }

        public string WorkLocationStreet { get; set; }

        public string WorkLocationAddress2 { get; set; }

        public string WorkLocationAddress3 { get; set; }

        public string WorkLocationPostalCode { get; set; }

        public string WorkLocationTown { get; set; }

        public string WorkLocationCountry { get; set; }

        public string WorkLocationAddress4 { get; set; }

        public string AddressName { get; set; }

        public string Address { get; set; }

        public string Street { get; set; }

        public string Address2 { get; set; }

        public string Address3 { get; set; }

        public string PostalCode { get; set; }

        public string Town { get; set; }

        public string Country { get; set; }

        public string Address4 { get; set; }

        public string ContactName { get; set; }

        public string ContactPhone { get; set; }

        public string ContactMobile { get; set; }

        public string ContactEmail { get; set; }

        public int EmployeeId { get; set; }

        public bool Grouping1Enabled { get; set; }

        public bool Grouping2Enabled { get; set; }

        public int Grouping3Enabled { get; set; }

        public bool GroupingRequired { get; set; }

        public string StandardGrouping1 { get; set; }

        public string StandardGrouping2 { get; set; }

        public string StandardGrouping3 { get; set; }
        
        /// <summary>
        /// Each read merges the fixed and editable values: fixed entries come first, then editable
        /// ones. Union drops any entry equal to one already taken under GroupingValue's equality,
        /// and ToList makes a new snapshot. Later changes to the source collections are not
        /// reflected in a list returned earlier.
        /// </summary>
        public IReadOnlyCollection<GroupingValue> Grouping1Values =>
            FixedGrouping1Values.Union(EditableGrouping1Values).ToList();

        public IReadOnlyCollection<GroupingValue> Grouping2Values =>
            FixedGrouping2Values.Union(EditableGrouping2Values).ToList();

        public IReadOnlyCollection<GroupingValue> Grouping3Values =>
            FixedGrouping3Values.Union(EditableGrouping3Values).ToList();

        /// <summary>
        /// Fixed and editable values are kept apart and combined only in the merged GroupingNValues
        /// properties. Assigning a new collection here changes what the next read of the merged
        /// property returns.
        /// </summary>
        public IReadOnlyCollection<GroupingValue> FixedGrouping1Values { get; set; }

        public IReadOnlyCollection<GroupingValue> FixedGrouping2Values { get; set; }

        public IReadOnlyCollection<GroupingValue> FixedGrouping3Values { get; set; }

        /// <summary>
        /// Editable values are appended after the fixed ones in the merged view. An editable entry
        /// equal to a fixed one is dropped by the Union there.
        /// </summary>
        public IReadOnlyCollection<GroupingValue> EditableGrouping1Values { get; set; }

        public IReadOnlyCollection<GroupingValue> EditableGrouping2Values { get; set; }

        public IReadOnlyCollection<GroupingValue> EditableGrouping3Values { get; set; }

        public int Customer2Id { get; set; }

        public string Customer2BackOfficeId { get; set; }

        public int Customer2BusinessCustomer { get; set; }

        public string Customer2Comment { get; set; }

        public string Customer2CompanyNumber { get; set; }

        public string Customer2Name { get; set; }

        public string Customer2ContactName { get; set; }

        public string Customer2Phone { get; set; }

        public string Customer2Mobile { get; set; }

        public string Customer2Email { get; set; }

        public string Customer2AddressName { get; set; }

        public string Customer2Address1 { get; set; }

        public string Customer2Street { get; set; }

        public string Customer2Address2 { get; set; }

        public string Customer2PostalCode { get; set; }

        public string Customer2Town { get; set; }

        public string Customer2Address3 { get; set; }

        public string Customer2Address4 { get; set; }

        public string Customer2Country { get; set; }

        public int Customer2Latitude { get; set; }

        public int Customer2Longitude { get; set; }

        public string Customer2Category { get; set; }

        public string LabelKBHeading { get; set; }

        public string LabelKB1 { get; set; }

        public string LabelKB2 { get; set; }

        public string LabelFase { get; set; }

        public string CustomerCategory { get; set; }

        public int DepartmentId { get; set; }

        public bool SecondaryCustomerLocked { get; set; }

        public int Latitude { get; set; }

        public int Longitude { get; set; }

        public int WorkLocationLatitude { get; set; }

        public int WorkLocationLongitude { get; set; }

        public string CustomerBackOfficeId { get; set; }

        public string CustomerComment { get; set; }

        public DateTime? CustomerReferenceDate { get; set; }

        public DateTime? WorkLocationChanged { get; set; }

        public int ReasonToReject { get; set; }

        public OrderLest Lest { get; set; }

        public int InvoiceCostTypeAdditions { get; set; }

        public int InvoiceCostTypeChanges { get; set; }

        public int InvoiceCostTypeAgreedWork { get; set; }

        public int PlannedHours { get; set; }

        public int QuoteOrderId { get; set; }

        public DateTime? ActualStartDate { get; set; }

        public DateTime? ActualFinishDate { get; set; }
        
        public CustomerSignatureLockDecision CustomerSignatureLockDecisionOption { get; set; }
    }
}

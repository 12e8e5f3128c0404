/*
 * Gathers the counts, signature requirements and participant lists collected for an order before
 * it is finished. Callers set every counter; the class itself only merges the two participant
 * lists.
 */
using System;
using System.Collections.Generic;

namespace NorbeVio.Bll.Models
{
    public class FinishOrderModel
    {
        public int OrderId { get; set; }
        public int MaterialCount { get; set; }
        public int MaterialZeroCount { get; set; }
        public int MaterialUnfinishedCount { get; set; }
        public int HoursAndCostsCount { get; set; }
        public int HoursAndCostsZeroCount { get; set; }
        public bool IsMainParticipant { get; set; }
        public int ChecklistCountNotFinished { get; set; }
        public int ChecklistCount { get; set; }
        public int DeclarationOfConformityNotFilled { get; set; }
        public bool OrderSignatureRequired { get; set; }
        public DateTime? SignatureDateUser { get; set; }
        public bool CustomerSignatureRequired { get; set; }
        public DateTime? SignatureDateCustomer { get; set; }
        public int SignatureNoReason { get; set; }
        public int UnfinishedAppointmentCount { get; set; }
        public int ServiceTasksUnfinished { get; set; }
        public int SentPurchaseOrders { get; set; }
        public int DescriptionCount { get; set; }
        public List<ParticipantItemModel> OtherParticipants { get; set; }
        public List<ParticipantItemModel> NewParticipants { get; set; }

        /// <summary>
        /// Builds a new list on every read, other participants first and then new ones. Null lists
        /// are skipped and duplicates are kept. Adding to or removing from the result leaves both
        /// source lists unchanged.
        /// </summary>
        public List<ParticipantItemModel> AllParticipants
        {
            get
            {
                var allParticipants = new List<ParticipantItemModel>();

                if (OtherParticipants != null) { allParticipants.AddRange(OtherParticipants); }
                if (NewParticipants != null) { allParticipants.AddRange(NewParticipants); }

                return allParticipants;
            }
        }
    }
}

/*
 * Groups an order's participants with a lock flag. Clone copies OrderId and FreeOrderLock and
 * clones each participant, so edits to the copy's items leave the original's untouched.
 */
using System.Collections.Generic;

namespace NorbeVio.Bll.Models
{
    public class ParticipantsModel
    {
        public int OrderId { get; set; }

        public List<ParticipantItemModel> Participants { get; set; }

        public bool FreeOrderLock { get; set; }

        public ParticipantsModel()
        {
            Participants = new List<ParticipantItemModel>();
        }

        public ParticipantsModel Clone()
        {
            var clone = new ParticipantsModel
            {
                OrderId = OrderId,
                FreeOrderLock = FreeOrderLock
            };

            // Clone loops over Participants directly, so the list must not have been set to null.
            foreach (var p in Participants)
                clone.Participants.Add(p.Clone());

            return clone;
        }
    }
}

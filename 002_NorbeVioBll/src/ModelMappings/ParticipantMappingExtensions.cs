/*
 * Turns a participant item into either an order participant (id and status) or a main participant
 * (back-office id and name).
 */
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.ModelMappings
{
    public static class ParticipantMappingExtensions
    {
        public static OrderParticipant ToOrderParticipant(this ParticipantItemModel participantItemModel)
        {
            // The status is passed as its integer value.
            return new OrderParticipant(participantItemModel.Id, (int)participantItemModel.Status);
        }

        public static OrderMainParticipant ToOrderMainParticipant(this ParticipantItemModel participantItemModel)
        {
            return new OrderMainParticipant(participantItemModel.BackOfficeId, participantItemModel.Name);
        }
    }
}

/*
 * Declares access to order participants: the participants of an order, the participant for the
 * current machine, all participants except given ids, a menu title built from counts and flags,
 * and officials in charge.
 */
using NorbeVio.Bll.Models;
using System.Collections.Generic;

namespace NorbeVio.Bll.Interfaces
{
    public interface IParticipantsManager
    {
        ParticipantsModel GetParticipantsModel(int orderId);

        ParticipantItemModel GetCurrentMachineParticipant();

        /// <summary>
        /// The excluded ids are passed as an ICollection of int.
        /// </summary>
        List<ParticipantItemModel> GetAllParticipants(ICollection<int> excludedParticipantIds);

        string GetParticipantsMenuItemTitle(
            bool plannedAtTheOffice,
            int overallParticipantsCount,
            bool machineOwnerIsMainParticipant);

        List<OfficialInChargeModel> GetOfficialInCharges();
    }
}

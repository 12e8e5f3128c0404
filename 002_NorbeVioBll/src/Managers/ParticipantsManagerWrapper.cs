/*
 * Exposes participant operations through an IParticipantsManager wrapper whose members forward
 * each call, with the same arguments and return value, to the manager reached through the
 * inherited _lazy.Value. No filtering, title logic or model building happens here. The factory
 * passed to the constructor goes to ContainerObjectWrapper, which supplies _lazy.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;

namespace NorbeVio.Bll.Managers
{
    public class ParticipantsManagerWrapper : ContainerObjectWrapper<IParticipantsManager>, IParticipantsManager
    {
        public ParticipantsModel GetParticipantsModel(int orderId)
        {
            return _lazy.Value.GetParticipantsModel(orderId);
        }

        public ParticipantItemModel GetCurrentMachineParticipant()
        {
            return _lazy.Value.GetCurrentMachineParticipant();
        }

        public List<ParticipantItemModel> GetAllParticipants(ICollection<int> excludedParticipantIds)
        {
            return _lazy.Value.GetAllParticipants(excludedParticipantIds);
        }

        public string GetParticipantsMenuItemTitle(bool plannedAtTheOffice, int overallParticipantsCount, bool machineOwnerIsMainParticipant)
        {
            return _lazy.Value.GetParticipantsMenuItemTitle(plannedAtTheOffice, overallParticipantsCount, machineOwnerIsMainParticipant);
        }

        public List<OfficialInChargeModel> GetOfficialInCharges()
        {
            return _lazy.Value.GetOfficialInCharges();
        }

        /// <summary>
        /// The factory is handed to the base class, which backs _lazy.
        /// </summary>
        public ParticipantsManagerWrapper(System.Func<IParticipantsManager> factory) : base(factory)
        {
        }
    }
}

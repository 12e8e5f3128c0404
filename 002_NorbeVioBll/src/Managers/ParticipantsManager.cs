/*
 * Builds participant and official-in-charge models from the employee view, the order-lock view,
 * the order manager and the stored settings. The settings supply the current machine's employee
 * id, its department and the VisAnsNr flag. The department filters the selectable participants,
 * and VisAnsNr is handed to every participant model and decides display names. The menu title is
 * chosen from plain inputs without touching any repository.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Managers
{
    public class ParticipantsManager : IParticipantsManager
    {
        private readonly IOrderLockViewRepository _orderLockViewRepository;
        private readonly IAnsatteViewRepository _ansatteViewRepository;
        private readonly ISettingsManager _settingsManager;
        private readonly IOrderManager _orderManager;

        public ParticipantsManager(IOrderLockViewRepository orderLockViewRepository, IAnsatteViewRepository ansatteViewRepository, ISettingsManager settingsManager, IOrderManager orderManager)
        {
            _orderLockViewRepository = orderLockViewRepository;
            _ansatteViewRepository = ansatteViewRepository;
            _settingsManager = settingsManager;
            _orderManager = orderManager;
        }

        /// <summary>
        /// The lock flag comes from the order-lock view and the participant list from the order
        /// model, so the result merges two separate reads for the same order id.
        /// </summary>
        public ParticipantsModel GetParticipantsModel(int orderId)
        {
            var result = new ParticipantsModel
            {
                OrderId = orderId,
                FreeOrderLock = _orderLockViewRepository.FindById(orderId).FreeOrderLock
            };

            var orderModel = _orderManager.GetOrderModel(orderId);
            result.Participants.AddRange(orderModel.AllParticipants);

            return result;
        }

        /// <summary>
        /// Resolves the employee row whose id is stored in the settings and marks it as the main
        /// participant, with status -1 and existing false.
        /// </summary>
        public ParticipantItemModel GetCurrentMachineParticipant()
        {
            var currentMachineId = _settingsManager.GetSettings().IdAns;
            var currentMachine = _ansatteViewRepository.FindById(currentMachineId);
            return BuildParticipantItemModel(currentMachine.IdAns, -1, false, true, currentMachine);
        }

        /// <summary>
        /// Keeps only licensed employees who either belong to every department or share the
        /// settings department, and drops any id in excludedParticipantIds. Each result gets status
        /// 0 and is neither existing nor main.
        /// </summary>
        public List<ParticipantItemModel> GetAllParticipants(ICollection<int> excludedParticipantIds)
        {
            var departmentId = _settingsManager.GetSettings().FR_Avdeling;
            return _ansatteViewRepository
                .Get(ansatte => ansatte.Lisens && (ansatte.AlleAvdelinger || ansatte.FR_Avdeling == departmentId) && !excludedParticipantIds.Contains(ansatte.IdAns))
                .Select(entity => BuildParticipantItemModel(entity.IdAns, 0, false, false, entity))
                .ToList();
        }

        /// <summary>
        /// The VisAnsNr flag is read from local settings on every call, so each model reflects the
        /// setting at build time.
        /// </summary>
        private ParticipantItemModel BuildParticipantItemModel(int id, int status, bool existing, bool isMainParticipant, VAnsatte entity)
        {
            return new ParticipantItemModel(id, status, existing, isMainParticipant, _settingsManager.GetSettingsLocal().VisAnsNr)
            {
                PhoneNumber = entity.Telefonnummer,
                BackOfficeId = entity.IdBaksystem,
                Name = entity.Navn
            };
        }

        /// <summary>
        /// Rules are checked in order. Planned at the office wins over everything. Exactly one
        /// participant who is the machine owner gives the "only me" text. Zero gives the generic
        /// label. Any other count is formatted in, so a count of 3 fills the count string with 3.
        /// </summary>
        public string GetParticipantsMenuItemTitle(bool plannedAtTheOffice, int overallParticipantsCount, bool machineOwnerIsMainParticipant)
        {
            if (plannedAtTheOffice)
            {
                return SharedStrings.ParticipantsList_PlanAtOffice;
            }

            if (overallParticipantsCount == 1 & machineOwnerIsMainParticipant)
            {
                return SharedStrings.ParticipantsList_OnlyMe;
            }

            return overallParticipantsCount == 0
                ? SharedStrings.Common_Participants
                : string.Format(SharedStrings.ParticipantsList_Count, overallParticipantsCount);
        }

        public List<OfficialInChargeModel> GetOfficialInCharges()
        {
            return _ansatteViewRepository.GetOfficialInCharges().Select(BuildOfficialInChargeModel).ToList();
        }

        /// <summary>
        /// The display name is prefixed with the back-office id, as "IdBaksystem - Navn", only when
        /// VisAnsNr is on and that id is non-empty. The department is shown only when it differs
        /// from the settings department, otherwise it is an empty string.
        /// </summary>
        private OfficialInChargeModel BuildOfficialInChargeModel(VAnsatte entity)
        {
            var result = new OfficialInChargeModel(entity);
            result.DisplayName = _settingsManager.GetSettingsLocal().VisAnsNr && !string.IsNullOrEmpty(entity.IdBaksystem)
                ? $"{entity.IdBaksystem} - {entity.Navn}"
                : entity.Navn;
            result.DisplayDepartment = _settingsManager.GetSettings().FR_Avdeling == entity.FR_Avdeling
                ? string.Empty
                : result.Department;

            return result;
        }
    }
}

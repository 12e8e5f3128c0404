/*
 * Carries the state of one order or quote wizard run: the order being built plus the customer,
 * addresses, contact, contract, equipment ids and flags chosen along the way. The controller
 * creates a fresh instance at each launch and exposes it to the steps.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Wizards.OrderWizard
{
    public class OrderWizardContext
    {
        public OrderModel Order { get; set; }
        public ParticipantsModel ParticipantsModel { get; set; }
        public Customer Customer { get; set; }
        public Customer SecondaryCustomer { get; set; }
        public AddressModel SelectedAddress { get; set; }
        public AddressModel WorkLocation { get; set; }
        public ContactModel SelectedContact { get; set; }
        public List<int> SelectedEquipments { get; set; }
        public OrderType? SelectedOrderType { get; set; }
        public ContractModel SelectedContract { get; set; }
        public bool IsNewCustomer { get; set; }
        public bool PlanAtTheOffice { get; set; }
        public bool IsFreeOrder { get; set; }
        public bool CreateConfirmation { get; set; }
        public bool ExcludeFromPlanning { get; set; }
        /// <summary>
        /// Becomes the order number on save; a non-empty value saves the order as Confirmed rather
        /// than PendingApproval.
        /// </summary>
        public string BackofficeId { get; set; }

        public bool IsCopyOrder { get; set; }

        public OrderModel BaseOrder { get; set; }

        public OrderWizardMode Mode { get; set; }
        public QuoteInfoModel QuoteInfo { get; set; }
    }
}

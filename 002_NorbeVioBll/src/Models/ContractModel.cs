/*
 * Wraps a contract row as a read-only model under clearer names for its default categories,
 * message, requisition, main order and customer reference. It adds a display name and a localized
 * text for what the contract covers.
 */
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Models
{
    public class ContractModel
    {
        public ContractModel(Contract contract)
        {
            // A null or empty IdBaksystem gives the contract name alone. Otherwise, for example,
            // "A1" and "Pump" give "A1 - Pump".
            Name = string.IsNullOrEmpty(contract.IdBaksystem) ? contract.ContractName : $"{contract.IdBaksystem} - {contract.ContractName}";
            Description = contract.Description;
            // Category 1 becomes the default, 0 and 999 the two extra categories, and 10 the
            // priority default.
            DefaultCategoryId = contract.DefaultCategory1RO;
            Extra1CategoryId = contract.DefaultCategory0RO;
            Extra2CategoryId = contract.DefaultCategory999RO;
            DefaultPriorityCategoryId = contract.DefaultCategory10RO;
            DefaultMessage = contract.DefaultMeldingRO;
            Id = contract.ID_Contract;
            Requisition = contract.DefaultRekvisisjonRO;
            MainOrder = contract.DefaultHovedordreRO;
            CustomerReference = contract.DefaultKunderefRO;
            IncludesRepair = contract.IncludesRepair;
            IncludesService = contract.IncludesService;
            
        }

        /// <summary>
        /// Only Name is set, so Id is 0 and both Includes flags are false, which makes
        /// ServiceAndRepairText return the repair text.
        /// </summary>
        public ContractModel(string name)
        {
            Name = name;
        }

        public string Description { get; }

        public string Name { get; }

        public int Id { get; }

        public int DefaultCategoryId { get; }

        public int Extra1CategoryId { get; }

        public int Extra2CategoryId { get; }

        public int DefaultPriorityCategoryId { get; }

        public string DefaultMessage { get; }

        public string Requisition { get; }

        public string MainOrder { get; }

        public bool IncludesService { get; }

        public bool IncludesRepair { get; }

        /// <summary>
        /// Both flags true gives service and repair. Otherwise, IncludesService false gives repair
        /// even when IncludesRepair is also false, and service alone gives service.
        /// </summary>
        public string ServiceAndRepairText => IncludesService && IncludesRepair ? SharedStrings.Contract_ServiceAndRepair : (IncludesService == false) ? SharedStrings.Contract_Repair : SharedStrings.Contract_Service;

        public string CustomerReference { get; }
    }
}

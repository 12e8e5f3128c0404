/*
 * Wraps one absence record for display as a list row. The constructor copies the model's fields,
 * formats the date and flags whether the employee differs from the machine owner. A tap runs the
 * base handling first, then hands the item to the parent list's command.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;

namespace NorbeVio.Content.AbsenceList
{
    public class AbsenceListItemViewModel : BaseListItemViewModel, IListItemWithKey
    {
        /// <summary>
        /// Kept so taps can be forwarded to the owning list's ItemTappedCommand.
        /// </summary>
        private readonly AbsenceListViewModel _parent;
        public int Id { get; set; }
        public string Quantity { get; set; }
        public string FormattedEmployeeName { get; set; }
        public string FormattedCostElementName { get; set; }
        public string DateString { get; set; }
        public DateTime Date { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public int CostElementId { get; set; }
        public string CostElementName { get; set; }
        public int OrderId { get; set; }
        public string LocalId { get; set; }
        public bool IsEmployeeDifferentThanMachineOwner { get; set; }
       
        public AbsenceListItemViewModel(AbsenceListViewModel parent, AbsenceModel absenceModel, int machineOwnerId) : base(parent)
        {
            _parent = parent;

            Id = absenceModel.Id;
            Date = absenceModel.Date;
            // The display string is computed once here, so later changes to Date do not update
            // DateString.
            DateString = DateHelper.GetDateStringWithOptionalYear(absenceModel.Date, false, true, false);
            FormattedCostElementName = absenceModel.FormattedCostElementName;
            FormattedEmployeeName = absenceModel.FormattedEmployeeName;
            Quantity = absenceModel.Quantity;
            CostElementId = absenceModel.CostElementId;
            CostElementName = absenceModel.CostElementName;
            EmployeeId = absenceModel.EmployeeId;
            EmployeeName = absenceModel.EmployeeName;
            OrderId = absenceModel.OrderId;
            LocalId = absenceModel.LocalId;
            // Fixed at construction from the passed owner id: EmployeeId 5 with machineOwnerId 7
            // gives true, and 7 with 7 gives false.
            IsEmployeeDifferentThanMachineOwner = EmployeeId != machineOwnerId;
        }

        protected override async Task ProcessTappedAsync()
        {
            await base.ProcessTappedAsync();

            // When the parent has no command, a tap does only the base handling.
            if (_parent.ItemTappedCommand != null)
            {
                await _parent.ItemTappedCommand.ExecuteAwaitable(this);
            }
        }

        /// <summary>
        /// Key mirrors Id, so two items with the same Id share a key.
        /// </summary>
        public int Key => Id;
    }
}

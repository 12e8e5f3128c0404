/*
 * Wraps an employee record for display in lists. It copies the ids, name and settings, builds a
 * formatted display name, and keeps the department only when it differs from the machine owner's
 * department. The two constructors differ only in how participation in the order is decided: one
 * takes a flag, the other runs a predicate. Equality compares Id alone.
 */
using System;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Models;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.SharedListItems
{
    public class EmployeeViewModel : ViewModelBase, IEquatable<EmployeeViewModel>
    {
        public int Id { get; }
        public string BackofficeId { get; }
        public string Name { get; }

        public string DisplayName { get; }

        /// <summary>
        /// This is null when the employee's department equals machineOwnerDepartment. For example,
        /// with owner "Sales" and employee "Sales" it is null, and with employee "Stock" it is
        /// "Stock".
        /// </summary>
        public string Department { get; }

        public EmployeeSettings Setting { get; }

        /// <summary>
        /// This is the only settable member, so participation can change after construction.
        /// </summary>
        public bool IsOrderParticipant { get; set; }

        public EmployeeViewModel(Employee employee, bool showEmployeeId, string machineOwnerDepartment, bool isParticipant = false)
        {
            Id = employee.Id;
            BackofficeId = employee.BackofficeId;
            Name = employee.Name;

            DisplayName = TextFormatters.EmployeeFormatting(BackofficeId, Name, showEmployeeId);
            Department = employee.DepartmentName != machineOwnerDepartment ? employee.DepartmentName : null;
            Setting = employee.Settings;

            IsOrderParticipant = isParticipant;
        }

        public EmployeeViewModel(Employee employee, bool showEmployeeId, string machineOwnerDepartment, Func<EmployeeViewModel, bool> isParticipantPredicate)
        {
            Id = employee.Id;
            BackofficeId = employee.BackofficeId;
            Name = employee.Name;

            DisplayName = TextFormatters.EmployeeFormatting(BackofficeId, Name, showEmployeeId);
            Department = employee.DepartmentName != machineOwnerDepartment ? employee.DepartmentName : null;
            Setting = employee.Settings;

            // The predicate runs last, so it sees every other property already filled in.
            IsOrderParticipant = isParticipantPredicate(this);
        }

        #region IEquatable

        /// <summary>
        /// Two instances with the same Id are equal even if their names or departments differ.
        /// </summary>
        public bool Equals(EmployeeViewModel other)
        {
            return other != null && Id == other.Id;
        }
        #endregion

        public override string ToString()
        {
            return DisplayName;
        }
    }

}

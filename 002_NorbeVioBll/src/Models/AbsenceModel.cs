/*
 * Holds one absence entry as plain settable data: its date, quantity and the employee, cost
 * element and order it belongs to, each by id and name.
 */
using System;
namespace NorbeVio.Bll.Models
{
    public class AbsenceModel
    {
        public int Id { get; set; }
        public DateTime Date { get; set; }
        public string FormattedCostElementName { get; set; }
        /// <summary>
        /// Quantity is kept as text, so any parsing into a number is left to whoever reads it.
        /// </summary>
        public string Quantity { get; set; }
        public string FormattedEmployeeName { get; set; }
        public int CostElementId { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public string CostElementName { get; set; }
        public int OrderId { get; set; }
        public string LocalId { get; set; }
    }
}

/*
 * Holds all salary codes on an order and a dictionary mapping integer keys to salary-code lists.
 */
using System.Collections.Generic;

namespace NorbeVio.Bll.Models
{
    public class OrderEmployeesSalaryCodes
    {
        public List<SalaryCode> AllOrderSalaryCodes { get; set; }

        public Dictionary<int, List<SalaryCode>> EmployeeSalaryCodeMatrix { get; set; }
    }
}

/*
 * Search criteria for absences: an employee, a salary code and a zero-quantity-only flag.
 */
namespace NorbeVio.Bll.Models.SearchParameters
{
    public class AbsenceSearchParameters
    {
        public int EmployeeId { get; set; }

        public int SalaryCodeId { get; set; }

        public bool ZeroQuantityOnly { get; set; }
    }
}

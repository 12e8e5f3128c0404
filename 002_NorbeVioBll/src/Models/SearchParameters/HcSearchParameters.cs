/*
 * Search criteria by employee, salary code and income category, with flags for quote filter mode,
 * zero quantities only and not-moved entries only.
 */
namespace NorbeVio.Bll.Models.SearchParameters
{
    public class HcSearchParameters
    {
        public bool QuoteFilterMode { get; set; }

        public int EmployeeId { get; set; }
        public int SalaryCodeId { get; set; }
        public int IncomeCategoryId { get; set; }

        public bool ZeroQuantityOnly { get; set; }
        public bool NotMovedOnly { get; set; }
    }
}

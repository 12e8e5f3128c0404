/*
 * Cost element origins 0 to 2. Each Fra name is an alias of one of them.
 */
namespace NorbeVio.Dal.Enums
{
    public enum ECostOriginCostElement
    {
        SalaryCode,
        Employee,
        IncomeCategory,
        FraTimer = SalaryCode,
        FraTimerRegel = Employee,
        FraInkKategori = IncomeCategory
    }
}

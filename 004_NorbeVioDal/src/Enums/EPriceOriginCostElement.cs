/*
 * Price origins for cost elements, numbered implicitly 0 to 8 in declared order, so inserting a
 * member renumbers every later one. The eight Fra names reuse values 0 to 3 and 5 to 8.
 * AgreedCustomerPrice (4) has no alias.
 */
namespace NorbeVio.Dal.Enums
{
    public enum EPriceOriginCostElement
    {
        SalaryCode,
        Employee,
        Customer,
        Contract,
        AgreedCustomerPrice,
        CompanyIncomeCategory,
        DepartmentIncomeCategory,
        CustomerIncomeCategory,
        ContractIncomeCategory,
        FraTimer = SalaryCode,
        FraTimerRegel = Employee,
        FraOrdre = Customer,
        FraOrdreLinjeAvtaleNr = Contract,
        FraInntektForVarer = CompanyIncomeCategory,
        FraInntektForTimer = DepartmentIncomeCategory,
        FraInntektForTjeneste = CustomerIncomeCategory,
        FraInntektForPakke = ContractIncomeCategory
    }
}

/*
 * Material price origins, numbered implicitly 0 to 5. The six later names alias them in the same
 * order.
 */
namespace NorbeVio.Dal.Enums
{
    public enum EPriceOriginMaterial
    {
        Current,
        Customer,
        Contract,
        ListPrice,
        CustomerGroup,
        ContractGroup,
        Annen = Current,
        FraAppInnst = Customer,
        FraAvtaleNr = Contract,
        FraProsjektnr = ListPrice,
        OrdreLagtTil = CustomerGroup,
        OrdreVariantAvtale = ContractGroup
    }
}

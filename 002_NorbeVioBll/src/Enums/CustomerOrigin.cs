/*
 * Where a customer record comes from: three tables or the list view.
 */
namespace NorbeVio.Bll.Enums
{
    public enum CustomerOrigin
    {
        KundeTable,
        OrdreTable,
        InstallationTable,
        CustomerListView
    }
}

/*
 * Delivery note kinds 0–5; MainStore shares DepartmentStore's value 1.
 */
namespace NorbeVio.Bll.Enums
{
    public enum DeliveryNoteType
    {
        OwnStore,
        DepartmentStore,
        Order,
        MainStore = DepartmentStore,
        Rental = 3,
        Parcel = 4,
        Goods = 5
    }
}

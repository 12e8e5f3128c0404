/*
 * Optional content choices for material lists: eleven members, numbered 0 to 10 in declaration
 * order.
 */
namespace NorbeVio.Bll.Enums
{
    public enum MaterialsListOptionalContent
    {
        Description,
        AtricleNo2,
        Reference,
        Date,
        EmployeeName,
        Unit,
        Wholesaler,
        SerialNo,
        Equipment,
        Category,
        Price
    }
}

/*
 * Has the same columns as VCustomerList, read from CustomerListViewNoEquipments.
 */
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("CustomerListViewNoEquipments")]
    public class VCustomerListNoEquipments : VCustomerList
    {
    }
}

/*
 * Equipment origins 0 to 2. Own, Store and AssignedToOrder alias the first two.
 */
namespace NorbeVio.Dal.Enums
{
    public enum InstallationOriginType
    {
        OwnEquipment = 0,
        Preinstalled = 1,
        AssignedToOrder = Preinstalled,
        Own = OwnEquipment,
        Store = Preinstalled,
        CAD = 2
    }
}

/*
 * Equipment kinds 0 to 2. The name clashes with Models.EquipmentType, so code that imports both
 * must qualify it.
 */
namespace NorbeVio.Dal.Enums
{
    public enum EquipmentType
    {
        Installation = 0,
        Site = 1,
        Alarm = 2
    }
}

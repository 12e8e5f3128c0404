/*
 * Maps an optional installation type and its origin to a form icon. Installations get the
 * preinstalled icon only when assigned to an order, and the plain equipment icon otherwise. Sites
 * get the site icon, and null or any other type yields null.
 */
using NorbeVio.Dal.Enums;

namespace NorbeVio.Shared.Equipment
{
    public static class EquipmentHelper
    {
        public static string GetIconSourceForEquipmentType(InstallationType? equipmentType, InstallationOriginType origin)
        {
            if(equipmentType != null)
            {
                switch (equipmentType.Value)
                {
                    case InstallationType.Installation:
                        return origin == InstallationOriginType.AssignedToOrder ? NorbeVio.Resource.Graphics.Forms.EquipmentPreinstalled : NorbeVio.Resource.Graphics.Forms.Equipment;
                    case InstallationType.Site:
                        return NorbeVio.Resource.Graphics.Forms.Site;
                    default:
                        break;
                }
            }

            return null;
        }
    }
}

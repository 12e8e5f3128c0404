/*
 * Equipment edit permissions as single-bit flags from 0x1 to 0x80. No member is zero, so an empty
 * set prints as 0.
 */
namespace NorbeVio.Dal.Enums
{
    using System;

    [Flags]
    public enum EditEquipmentRulesEnum
    {
        AllowEditEquipment = 0x1,
        AllowAddEquipment = 0x2,
        AllowChangeDatesAndWarranty = 0x4,
        AllowChangeSiteRelation = 0x8,
        AllowChangePreferredTechnicians = 0x10,
        AllowChangeComments = 0x20,
        AllowChangeOtherInfo = 0x40,
        AllowedEditEquipmentDocuments = 0x80
    }
}

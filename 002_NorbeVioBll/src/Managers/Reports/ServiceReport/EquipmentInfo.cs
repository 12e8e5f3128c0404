/*
 * Holds the identifying and descriptive fields of one piece of equipment and gives it value
 * equality. Equality and hashing look only at the id, the backoffice id and the name. Two
 * instances that differ only in manufacturer, model or serial number therefore count as equal and
 * collapse to one entry in a HashSet or dictionary.
 */
using NorbeVio.Core.Helpers.Xml;
using System;

namespace NorbeVio.Bll.Managers.Reports.ServiceReport
{
    public class EquipmentInfo
    {
        public int EquipmentId { get; }
        public string EquipmentBackofficeId { get; }
        public string EquipmentName { get; }
        public string EquipmentManufacturer { get; }
        public string EquipmentModel { get; }
        public string EquipmentSerialNumber { get; }

        public EquipmentInfo(
            int equipmentId,
            string equipmentBackofficeId,
            string equipmentName,
            string equipmentManufacturer,
            string equipmentModel,
            string equipmentSerialNumber)
        {
            EquipmentId = equipmentId;
            EquipmentBackofficeId = equipmentBackofficeId;
            EquipmentName = equipmentName;
            EquipmentManufacturer = equipmentManufacturer;
            EquipmentModel = equipmentModel;
            EquipmentSerialNumber = equipmentSerialNumber;
        }

        /// <summary>
        /// Checks reference identity first, then requires the exact same runtime type, so a
        /// subclass instance never equals a base instance. The string fields are compared
        /// ordinally, and null equals only null.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            EquipmentInfo info = (EquipmentInfo)obj;

            if (EquipmentBackofficeId != null ? !EquipmentBackofficeId.Equals(info.EquipmentBackofficeId) : info.EquipmentBackofficeId != null)
            {
                return false;
            }

            if (!EquipmentId.Equals(info.EquipmentId))
            {
                return false;
            }

            if (EquipmentName != null ? !EquipmentName.Equals(info.EquipmentName) : info.EquipmentName != null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Combines the same three fields as Equals with the multiplier 31, with null strings
        /// contributing 0, so equal objects get equal hashes. In the default unchecked context,
        /// integer overflow wraps instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            int result = EquipmentId.GetHashCode();
            result = 31 * result + (EquipmentBackofficeId != null ? EquipmentBackofficeId.GetHashCode() : 0);
            result = 31 * result + (EquipmentName != null ? EquipmentName.GetHashCode() : 0);
            return result;
        }
    }
}

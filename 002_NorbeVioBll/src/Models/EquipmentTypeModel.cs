using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models
{
	public class EquipmentTypeModel
	{
		private readonly EquipmentType _equipmentType;

		public EquipmentTypeModel(EquipmentType equipmentType)
		{
			_equipmentType = equipmentType;
		}

		public int Id => _equipmentType.ID_EquipmentType;
		/// <summary>
		/// Same value as Id; both read ID_EquipmentType.
		/// </summary>
		public int InstallationTypeId => _equipmentType.ID_EquipmentType;
		public string InstallationName => _equipmentType.Name;
		public string EquipmentNamePrefix => _equipmentType.PrefixEquipmentName;
		public string EquipmentNumberPrefix => _equipmentType.PrefixEquipmentNumber;
		public int CategoryId => _equipmentType.FR_Kategori;
		/// <summary>
		/// A type id of 0 shows only the name; for example id 12 with name "Pump" shows "12 -
		/// Pump".
		/// </summary>
		public string DisplayName => InstallationTypeId != 0 ? $"{InstallationTypeId} - {InstallationName}" : InstallationName;
		public string Model => _equipmentType.Model;
		public string Manufacturer => _equipmentType.Manufacturer;
		public int WarrantyPeriod => _equipmentType.WarrantyPeriod;

		/// <summary>
		/// Models of the same type are equal, so a type loaded twice (among the top types and
		/// among all types) is one picker item.
		/// </summary>
		public override bool Equals(object obj) => obj is EquipmentTypeModel other && other.Id == Id;

		public override int GetHashCode() => Id;
	}
}

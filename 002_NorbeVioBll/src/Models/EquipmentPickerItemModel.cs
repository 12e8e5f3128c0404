/*
 * Describes one picker entry; id, name and type are fixed at construction, while
 * InstallationExists can be changed later.
 */
namespace NorbeVio.Bll.Models
{
	public class EquipmentPickerItemModel
	{
		public int Id { get; }
		public string EquipmentName { get; }
		public int EquipmentType { get; }

		public EquipmentPickerItemModel(int id, string equipmentName, int equipmentType, bool installationExists)
		{
			Id = id;
			EquipmentName = equipmentName;
			EquipmentType = equipmentType;
			InstallationExists = installationExists;
		}

		public bool InstallationExists { get; set; }
	}
}

/*
 * Holds the installation being built and the wizard flags that the step view models read and write
 * while the wizard runs.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Services.Media;

namespace NorbeVio.Wizards.EquipmentSite.Base
{
	public class EquipmentWizardContext
	{
		public InstallationModel InstallationModel { get; set; }
		public bool HasPresetInstallationParent { get; set; }
		public bool HasPresetCustomerParent { get; set; }

		/// <summary>
		/// Set by the general step's SaveDataToContext; while true, that step restores its fields
		/// from here on a later visit.
		/// </summary>
		public bool SecondStepSaved { get; set; }
		public bool FirstStepSaved { get; set; }
		public bool CreatesInstallationOrder { get; set; }
		public PictureData Picture { get; set; } = null;
	}
}

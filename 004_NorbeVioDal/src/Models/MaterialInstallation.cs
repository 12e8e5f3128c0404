/*
 * Extends Installation with two article counts and its own null-defaulting routine for the
 * inherited text members: names, dates held as strings, addresses, equipment details and contract
 * ids. This constructor runs after the base constructor and sets each of those members that is
 * still null to an empty string.
 */
namespace NorbeVio.Dal.Models
{
	using NorbeVio.Dal.Interfaces.Base;
	using SQLite;

	/// <inheritdoc cref="ISetDefaultValuesWhenNull" />
	public class MaterialInstallation : Installation, ISetDefaultValuesWhenNull
	{
		public MaterialInstallation()
		{
			SetDefaultValuesWhenNull();
		}

		/// <inheritdoc />
		public new void SetDefaultValuesWhenNull()
		{
			if (IdBaksystem == null)
			{
				IdBaksystem = string.Empty;
			}

			if (InstallationName == null)
			{
				InstallationName = string.Empty;
			}

			// The date members are compared and filled as strings, so a missing date becomes an
			// empty string rather than a default date value.
			if (InstalledDate == null)
			{
				InstalledDate = string.Empty;
			}

			if (LastServiceDate == null)
			{
				LastServiceDate = string.Empty;
			}

			if (LastRepairDate == null)
			{
				LastRepairDate = string.Empty;
			}

			if (ScanningValue == null)
			{
				ScanningValue = string.Empty;
			}

			if (WarrantyStartDate == null)
			{
				WarrantyStartDate = string.Empty;
			}

			if (KundeNavn == null)
			{
				KundeNavn = string.Empty;
			}

			if (KundeId == null)
			{
				KundeId = string.Empty;
			}

			if (Adresse1 == null)
			{
				Adresse1 = string.Empty;
			}

			if (Gatenummer == null)
			{
				Gatenummer = string.Empty;
			}

			if (Adresse2 == null)
			{
				Adresse2 = string.Empty;
			}

			if (Postnummer == null)
			{
				Postnummer = string.Empty;
			}

			if (Poststed == null)
			{
				Poststed = string.Empty;
			}

			if (AdresseNavn == null)
			{
				AdresseNavn = string.Empty;
			}

			if(Adresse3 == null)
			{
				Adresse3 = string.Empty;
			}

			if(Adresse4 == null)
			{
				Adresse4 = string.Empty;
			}

			if(Land == null)
			{
				Land = string.Empty;
			}

			if (Manufacturer == null)
			{
				Manufacturer = string.Empty;
			}

			if (ManufacturingDate == null)
			{
				ManufacturingDate = string.Empty;
			}

			if (Model == null)
			{
				Model = string.Empty;
			}

			if (SerialNumber == null)
			{
				SerialNumber = string.Empty;
			}

			if (Comment == null)
			{
				Comment = string.Empty;
			}

			if (EquipmentPlaced == null)
			{
				EquipmentPlaced = string.Empty;
			}

			if (EquipmentServes == null)
			{
				EquipmentServes = string.Empty;
			}

			if (DefaultKunderefRO == null)
			{
				DefaultKunderefRO = string.Empty;
			}

			if (DefaultHovedordreRO == null)
			{
				DefaultHovedordreRO = string.Empty;
			}

			if (DefaultRekvisisjonRO == null)
			{
				DefaultRekvisisjonRO = string.Empty;
			}

			if (DefaultMeldingRO == null)
			{
				DefaultMeldingRO = string.Empty;
			}

			if (PictureFilePath == null)
			{
				PictureFilePath = string.Empty;
			}

			if (ActiveServiceContractID == null)
			{
				ActiveServiceContractID = string.Empty;
			}

			if (ActiveRepairContractID == null)
			{
				ActiveRepairContractID = string.Empty;
			}

			if (LastCommentDateServer == null)
			{
				LastCommentDateServer = string.Empty;
			}
		}

		/// <summary>
		/// The two counts are plain ints that the defaulting routine does not touch, so both start
		/// at zero.
		/// </summary>
		public int InstalledArticles { get; set; }

		public int Articles { get; set; }
	}
}

/*
 * Maps a price-list article row with the same columns as Hovedlager plus two extra text columns,
 * VareNummerForSort and VarenummerUpper. No key is declared, and construction empties all eleven
 * string fields.
 */
namespace NorbeVio.Dal.Models
{
	using NorbeVio.Dal.Interfaces.Base;
	using SQLite;

	/// <inheritdoc cref="ISetDefaultValuesWhenNull" />
	public class Prisliste : ISetDefaultValuesWhenNull
	{
		public Prisliste()
		{
			SetDefaultValuesWhenNull();
		}

		/// <inheritdoc />
		public void SetDefaultValuesWhenNull()
		{
			if(VareNummer == null)
			{
				VareNummer = string.Empty;
			}

			if(Beskrivelse == null)
			{
				Beskrivelse = string.Empty;
			}

			if(Enhet == null)
			{
				Enhet = string.Empty;
			}

			if(VareNummer2 == null)
			{
				VareNummer2 = string.Empty;
			}

			if(Varegruppe == null)
			{
				Varegruppe = string.Empty;
			}

			if(URL == null)
			{
				URL = string.Empty;
			}

			if(Location1 == null)
			{
				Location1 = string.Empty;
			}

			if(Location2 == null)
			{
				Location2 = string.Empty;
			}

			if(Location3 == null)
			{
				Location3 = string.Empty;
			}

			// Nothing in this class computes VareNummerForSort or VarenummerUpper from VareNummer.
			// They are defaulted to empty like the rest and stay empty until something assigns
			// them.
			if(VareNummerForSort == null)
			{
				VareNummerForSort = string.Empty;
			}

			if(VarenummerUpper == null)
			{
				VarenummerUpper = string.Empty;
			}
		}

		public string VareNummer { get; set; }

		public string Beskrivelse { get; set; }

		public string Enhet { get; set; }

		public double Pris { get; set; }

		public double MVASats { get; set; }

		public int FR_Grossist { get; set; }

		public double BestillingsEnhet { get; set; }

		public int NES { get; set; }

		public string VareNummer2 { get; set; }

		public string Varegruppe { get; set; }

		public double KostPris { get; set; }

		public string URL { get; set; }

		public string Location1 { get; set; }

		public string Location2 { get; set; }

		public string Location3 { get; set; }

		public string VareNummerForSort { get; set; }
		public string VarenummerUpper { get; set; }
	}
}

/*
 * Maps one line joined to an order through IdBestilling, holding article data, several quantity
 * fields and an original article number. The key is auto-incremented, and the constructor empties
 * its seven string fields.
 */
namespace NorbeVio.Dal.Models
{
	using NorbeVio.Dal.Interfaces.Base;
	using SQLite;

	public class PakkseddelVare : ISetDefaultValuesWhenNull
	{
		public PakkseddelVare()
		{
			SetDefaultValuesWhenNull();
		}

		public void SetDefaultValuesWhenNull()
		{
			if (VareNummer == null)
			{
				VareNummer = string.Empty;
			}

			if (Beskrivelse == null)
			{
				Beskrivelse = string.Empty;
			}

			if (Enhet == null)
			{
				Enhet = string.Empty;
			}

			if (VareNummer2 == null)
			{
				VareNummer2 = string.Empty;
			}

			if (VareGruppe == null)
			{
				VareGruppe = string.Empty;
			}

			if (URL == null)
			{
				URL = string.Empty;
			}

			if (OriginalVareNummer == null)
			{
				OriginalVareNummer = string.Empty;
			}
		}

		/// <summary>
		/// IdBestilling shares its name with the key of Pakkseddel, but here it carries no
		/// attribute, so many lines may share it.
		/// </summary>
		public int IdBestilling { get; set; }

		public string VareNummer { get; set; }

		public int FR_Grossist { get; set; }

		public string Beskrivelse { get; set; }

		public string Enhet { get; set; }

		public double Pris { get; set; }

		public double MVASats { get; set; }

		public double Antall { get; set; }

		public int Mottatt { get; set; }

		public double AntallBruk { get; set; }

		public int Lagersted { get; set; }

		public double RestAntall { get; set; }

		public double BestillingsEnhet { get; set; }

		public string VareNummer2 { get; set; }

		public string VareGruppe { get; set; }

		public double KostPris { get; set; }

		public string URL { get; set; }

		public int LinjeNummer { get; set; }

		public double AntallPakkseddel { get; set; }

		/// <summary>
		/// AutoIncrement lets SQLite assign this key on insert, so callers need not choose one.
		/// </summary>
		[PrimaryKey]
		[AutoIncrement]
		public int ID_PakkseddelVare { get; set; }
		public string OriginalVareNummer { get; set; }
		/// <summary>
		/// ItemAlreadyOnOrder is a plain bool that the defaulting routine does not touch, so it
		/// starts false.
		/// </summary>
		public bool ItemAlreadyOnOrder { get; set; }
	}
}

/*
 * Maps an article row that carries Type, a stock quantity, minimum and maximum limits, and a store
 * reference, under an auto-incremented key. Construction sets its six string fields to empty.
 */
namespace NorbeVio.Dal.Models
{
	using NorbeVio.Dal.Interfaces.Base;
	using SQLite;

	public class Lagerendring : ISetDefaultValuesWhenNull
	{
		public Lagerendring()
		{
			SetDefaultValuesWhenNull();
		}

		public void SetDefaultValuesWhenNull()
		{
			if(Varenummer == null)
			{
				Varenummer = string.Empty;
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

			if(VareGruppe == null)
			{
				VareGruppe = string.Empty;
			}

			if(URL == null)
			{
				URL = string.Empty;
			}
		}

		public int Type { get; set; }

		public string Varenummer { get; set; }

		public int FR_Grossist { get; set; }

		public string Beskrivelse { get; set; }

		public string Enhet { get; set; }

		public double Pris { get; set; }

		public double MVASats { get; set; }

		public double Beholdning { get; set; }

		public int BeholdningMaks { get; set; }

		public int BeholdningMin { get; set; }

		public bool Lagerstyres { get; set; }

		/// <summary>
		/// BestillingsEnhet is an int here, while the same-named field in the other article models
		/// is a double. Copying between them needs an explicit conversion that drops any fraction,
		/// so 2.5 becomes 2.
		/// </summary>
		public int BestillingsEnhet { get; set; }

		public int FR_Lager { get; set; }

		public string VareNummer2 { get; set; }

		public string VareGruppe { get; set; }

		public double KostPris { get; set; }

		public string URL { get; set; }

		/// <summary>
		/// AutoIncrement lets SQLite assign the key when a row is inserted.
		/// </summary>
		[PrimaryKey]
		[AutoIncrement]
		public int ID_Lagerendring { get; set; }
	}
}

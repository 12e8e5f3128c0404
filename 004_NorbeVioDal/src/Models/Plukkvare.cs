/*
 * Maps one article line grouped by IdPlukk and keyed by IdPlukkvare, with the same article, price
 * and quantity columns as PakkeVare. Construction empties the six string fields.
 */
namespace NorbeVio.Dal.Models
{
	using NorbeVio.Dal.Interfaces.Base;
	using SQLite;

	public class Plukkvare : ISetDefaultValuesWhenNull
	{
		public Plukkvare()
		{
			SetDefaultValuesWhenNull();
		}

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

			if(Varenummer2 == null)
			{
				Varenummer2 = string.Empty;
			}

			if(Varegruppe == null)
			{
				Varegruppe = string.Empty;
			}

			if(URL == null)
			{
				URL = string.Empty;
			}
		}

		public int IdPlukk { get; set; }

		public string VareNummer { get; set; }

		public int FR_Grossist { get; set; }

		public string Beskrivelse { get; set; }

		public string Enhet { get; set; }

		public double Pris { get; set; }

		public double MVASats { get; set; }

		public double Antall { get; set; }

        public int Plassering { get; set; }

        public double BestillingsEnhet { get; set; }

		public string Varenummer2 { get; set; }

		public string Varegruppe { get; set; }

		public double Kostpris { get; set; }

		public string URL { get; set; }

		public int SerienummerKreves { get; set; }

		/// <summary>
		/// The key has no AutoIncrement, so the caller sets it. IdPlukk is an ordinary column that
		/// many rows can share.
		/// </summary>
		[PrimaryKey]
		public int IdPlukkvare { get; set; }
	}
}

/*
 * Maps one article line of a package, joined to it through IdPlukk and keyed by ID_PakkeVare, with
 * price, VAT, quantity and placement. Construction turns its six string fields from null into
 * empty strings.
 */
namespace NorbeVio.Dal.Models
{
	using NorbeVio.Dal.Interfaces.Base;
	using SQLite;

	public class PakkeVare : ISetDefaultValuesWhenNull
	{
		public PakkeVare()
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

		/// <summary>
		/// There is no AutoIncrement, so the caller must provide this key.
		/// </summary>
		[PrimaryKey]
		public int ID_PakkeVare { get; set; }

		/// <summary>
		/// IdPlukk has no key or index attribute, so many lines may share one value.
		/// </summary>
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
	}
}

/*
 * Holds one article row with text, price, VAT, supplier and location fields. Its constructor
 * replaces every null string property with an empty string, so readers can use the strings without
 * null checks.
 */
namespace NorbeVio.Dal.Models
{
	using NorbeVio.Dal.Interfaces.Base;

	/// <inheritdoc cref="ISetDefaultValuesWhenNull" />
	public class Hovedlager : ISetDefaultValuesWhenNull
    {
		public Hovedlager()
		{
			SetDefaultValuesWhenNull();
		}
		/// <summary>
		/// Checks each of the nine string properties and sets only the ones that are null to
		/// string.Empty. Numeric fields keep their default of zero. Nothing else here reapplies the
		/// defaults, so if a property is later set back to null, calling this again restores the
		/// empty value.
		/// </summary>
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
    }
}

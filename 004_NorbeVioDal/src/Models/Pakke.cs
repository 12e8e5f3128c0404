/*
 * Holds a package header linked to an order by IdOrdre. It carries no SQLite attributes, so no key
 * is declared, and construction sets its three string fields to empty.
 */
namespace NorbeVio.Dal.Models
{
	using NorbeVio.Dal.Interfaces.Base;

	public class Pakke : ISetDefaultValuesWhenNull
	{
		public Pakke()
		{
			SetDefaultValuesWhenNull();
		}

		public void SetDefaultValuesWhenNull()
		{
			if(Navn == null)
			{
				Navn = string.Empty;
			}

			if(Referanse == null)
			{
				Referanse = string.Empty;
			}

			if(IdBaksystem == null)
			{
				IdBaksystem = string.Empty;
			}
		}

		public int IdPlukk { get; set; }

		public string Navn { get; set; }

		public int Mal { get; set; }

		public int IdOrdre { get; set; }

		public string Referanse { get; set; }

		public bool VisIPrisliste { get; set; }

		public string IdBaksystem { get; set; }
	}
}

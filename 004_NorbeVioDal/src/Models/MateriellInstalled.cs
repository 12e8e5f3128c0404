/*
 * Maps one article line tied to an installation through FR_Installation, with a quantity and a
 * supplier reference, keyed by IdMatrInstalled. Construction empties its three string fields.
 */
namespace NorbeVio.Dal.Models
{
	using NorbeVio.Dal.Interfaces.Base;
	using SQLite;

	public class MateriellInstalled : ISetDefaultValuesWhenNull
	{
		public MateriellInstalled()
		{
			SetDefaultValuesWhenNull();
		}

		public void SetDefaultValuesWhenNull()
		{
			if (Varenummer == null)
			{
				Varenummer = string.Empty;
			}

			if (Beskrivelse == null)
			{
				Beskrivelse = string.Empty;
			}

			if (Enhet == null)
			{
				Enhet = string.Empty;
			}
		}

		/// <summary>
		/// There is no AutoIncrement, so the caller sets this key. IdMatr is a separate, non-key
		/// field.
		/// </summary>
		[PrimaryKey]
		public int IdMatrInstalled { get; set; }

		public int IdMatr { get; set; }

		public string Varenummer { get; set; }

		public string Beskrivelse { get; set; }

		public string Enhet { get; set; }

		public double Antall { get; set; }

		public int FR_Installation { get; set; }

		public int FR_Grossist { get; set; }
	}
}

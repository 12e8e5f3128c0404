/*
 * Links the article number VareNr to a category through FR_Kategori under its own key, and the
 * constructor keeps VareNr from being null.
 */
namespace NorbeVio.Dal.Models
{
	using NorbeVio.Dal.Interfaces.Base;
	using SQLite;

	public class MateriellKategori : ISetDefaultValuesWhenNull
	{
		public MateriellKategori()
		{
			SetDefaultValuesWhenNull();
		}

		public void SetDefaultValuesWhenNull()
		{
			if (VareNr == null)
			{
				VareNr = string.Empty;
			}
		}

		[PrimaryKey]
		public int ID_MateriellKategori { get; set; }

		public int FR_Kategori { get; set; }

		public string VareNr { get; set; }
	}
}

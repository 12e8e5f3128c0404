/*
 * Describes an income category with price and cost, keyed by ID_IncomeCategory. Construction turns
 * its three string fields from null into empty strings.
 */
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
	public class IncomeCategory : ISetDefaultValuesWhenNull
	{
		public IncomeCategory()
		{
			SetDefaultValuesWhenNull();
		}

		public void SetDefaultValuesWhenNull()
		{
			if(IdBaksystem == null)
			{
				IdBaksystem = string.Empty;
			}

			if(Name == null)
			{
				Name = string.Empty;
			}

			if(Description == null)
			{
				Description = string.Empty;
			}
		}

		/// <summary>
		/// There is no AutoIncrement here, so the key is whatever the caller sets, 0 by default.
		/// </summary>
		[PrimaryKey]
		public int ID_IncomeCategory { get; set; }

		public string IdBaksystem { get; set; }

		public string Name { get; set; }

		public double Price { get; set; }

		public double Cost { get; set; }

		public string Description { get; set; }
	}
}

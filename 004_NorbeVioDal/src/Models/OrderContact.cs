/*
 * Maps one contact person attached to an order and a customer, and each string is defaulted to
 * empty at construction.
 */
namespace NorbeVio.Dal.Models
{
	using NorbeVio.Dal.Interfaces.Base;
	using SQLite;

	public class OrderContact : ISetDefaultValuesWhenNull
	{
		public OrderContact()
		{
			SetDefaultValuesWhenNull();
		}

		public void SetDefaultValuesWhenNull()
		{
			if(Name == null)
			{
				Name = string.Empty;
			}

			if(Email == null)
			{
				Email = string.Empty;
			}

			if(Telephone == null)
			{
				Telephone = string.Empty;
			}

			if(Mobile == null)
			{
				Mobile = string.Empty;
			}

			if(Comment == null)
			{
				Comment = string.Empty;
			}

			if(Role == null)
			{
				Role = string.Empty;
			}
		}

		[PrimaryKey]
		public int ID_OrderContact { get; set; }

		public int FR_Ordre { get; set; }

		/// <summary>
		/// These MaxLength values go to the SQLite mapper for the column definitions. The setters
		/// do not truncate, so a 50-character Name stays whole on the object.
		/// </summary>
		[MaxLength(40)]
		public string Name { get; set; }

		[MaxLength(255)]
		public string Email { get; set; }

		[MaxLength(20)]
		public string Telephone { get; set; }

		[MaxLength(20)]
		public string Mobile { get; set; }

		[MaxLength(255)]
		public string Comment { get; set; }

		[MaxLength(40)]
		public string Role { get; set; }

		public int FR_Kunde { get; set; }
	}
}

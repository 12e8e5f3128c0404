/*
 * Maps a service-level row tied to an installation and a contract through the FR_ fields. The
 * constructor only has to default Name to empty.
 */
namespace NorbeVio.Dal.Models
{
	using NorbeVio.Dal.Interfaces.Base;
	using SQLite;

	public class InstallationSLA : ISetDefaultValuesWhenNull
	{
		public InstallationSLA()
		{
			SetDefaultValuesWhenNull();
		}

		/// <summary>
		/// Name is the only reference-type property, so it is the only one checked. All numeric
		/// fields stay at zero until they are set.
		/// </summary>
		public void SetDefaultValuesWhenNull()
		{
			if(Name == null)
			{
				Name = string.Empty;
			}
		}

		[PrimaryKey]
		public int ID_InstallationServiceLevel { get; set; }

		public int FR_Installation { get; set; }

		public string Name { get; set; }

		public int TimeFrom { get; set; }

		public int TimeTo { get; set; }

		public int Weekends { get; set; }

		public int Holidays { get; set; }

		public int RequestResponseTime { get; set; }

		public double TurnOutTime { get; set; }

		public int TurnOutFee { get; set; }

		public int TimeToRepair { get; set; }

		public double HourRateMarkup { get; set; }

		public int RushOrder { get; set; }

		public int FR_Contract { get; set; }
	}
}

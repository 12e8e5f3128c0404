/*
 * Carries an employee's id, contact data, department, settings and weekly hour norm. These values
 * are copied from an Ansatte record at construction, so later changes to that record are not
 * reflected here.
 */
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models
{
	/// <summary>
	/// This class is more or less a copy + simplification of the original Ansatte class.
	/// </summary>
	public class Employee
	{
		#region Constructor

		/// <summary>
		/// Leaves every property at its default.
		/// </summary>
		public Employee()
		{
		}

		public Employee(Ansatte original)
		{
			Id = original.IdAns;
			Name = original.Navn;
			// Innstillinger is converted to EmployeeSettings by an explicit cast, not field by
			// field.
			Settings = (EmployeeSettings)original.Innstillinger;
			BackofficeId = original.IdBaksystem;
			TelephoneNumber = original.Telefonnummer;
			EmailAddress = original.ePostAdresse;
			DepartmentName = original.AvdelingNavn;
			FK_Department = original.FR_Avdeling;
			GCMRegistrationId = original.GCMRegistrationId;
			NormOfWeekHours = original.NormOfWeekHours;
			NormOfWeekHoursFixedValue = original.NormOfWeekHoursFixedValue;
		}

		#endregion

		#region Properties

		public int Id { get; set; }
		public string Name { get; set; }
		public EmployeeSettings Settings { get; set; }
		public string BackofficeId { get; set; }
		public string TelephoneNumber { get; set; }
		public string EmailAddress { get; set; }
		public string DepartmentName { get; set; }
		public int FK_Department { get; set; }
		public string GCMRegistrationId { get; set; }
		public NormOfWeekHours NormOfWeekHours { get; set; }
		public int NormOfWeekHoursFixedValue { get; set; }

		#endregion
	}
}

/*
 * Maps one row per FR_Ansatt value, which is the primary key, to a single SalaryCodes string. The
 * constructor sets that string to empty when it is null.
 */
namespace NorbeVio.Dal.Models
{
    using SQLite;

    using Dal.Interfaces.Base;

    public class EmployeeSalaryCode : ISetDefaultValuesWhenNull
    {
        #region Constructors

        public EmployeeSalaryCode()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion

        public void SetDefaultValuesWhenNull()
        {
            if (SalaryCodes == null) SalaryCodes = string.Empty;
        }

        [PrimaryKey]
        public int FR_Ansatt { get; set; }
        public string SalaryCodes { get; set; }
    }
}

/*
 * Wraps a SalaryCode as a picker list item, handing its id, backoffice id, description and
 * category to the base class and keeping the model itself for callers.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.SharedListItems
{
    public class SalaryCodeViewModel : ListItemPickerViewModelBase
    {
        /// <summary>
        /// Static, so one setting governs the display name of every instance, and it is read again
        /// on each DisplayName get.
        /// </summary>
        public static bool ShowCostElementNo { get; set; }
        public SalaryCode Model { get; }

        public SalaryCodeViewModel(SalaryCode salaryCode) : base(salaryCode.Id, salaryCode.BackofficeId, salaryCode.Description, salaryCode.CategoryName)
        {
            Model = salaryCode;
        }

        public override string DisplayName
        {
            get
            {
                return TextFormatters.FormatSalaryCode(BackofficeId, Name, ShowCostElementNo);
            }
        }

        /// <summary>
        /// Each read builds a new placeholder with Id -1 and the localized "none" text, so two
        /// reads are different objects and reference comparison between them fails.
        /// </summary>
        public static SalaryCodeViewModel None
        {
            get
            {
                return new SalaryCodeViewModel(
                    new SalaryCode
                    {
                        Id = -1,
                        Description = SharedStrings.Common_OptionNone
                    });
            }
        }
    }
}

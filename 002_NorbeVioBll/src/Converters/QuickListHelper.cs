/*
 * Builds display text for a quick list item's cost element, employee and income category by
 * passing the item's fields to TextFormatters. Each method first checks the matching consistency
 * flag and returns a localized inconsistency message when it is false, so formatting runs only on
 * consistent data.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Converters
{
    public class QuickListHelper
    {
        public static string GetCostElementFormatted(VQuickListItemModel model, bool showCostElementNo)
        {
            if (model.CostElementDbConsistent)
            {
                return TextFormatters.FormatSalaryCode(
                    model.CostElementIdBaksystem,
                    model.CostElementDescription,
                    showCostElementNo);
            }

            return SharedStrings.QuickListItem_CostElementDbInconsistent;
        }

        public static string GetEmployeeFormatted(VQuickListItemModel model, bool isCurrentUser, bool showEmployeeId)
        {
            if (model.EmployeeDbConsistent)
            {
                // The current user's own entry shows no employee text at all.
                return isCurrentUser ?
                    string.Empty
                    :
                    TextFormatters.EmployeeFormatting(
                        model.EmployeeId,
                        model.EmployeeName,
                        showEmployeeId,
                        model.EmployeeDepartmentName);
            }

            return SharedStrings.QuickListItem_EmployeeDbInconsistent;
        }

        public static string GetIncomeCategoryFormatted(VQuickListItemModel model)
        {
            if (model.IncomeCategoryDbConsistent)
            {
                return TextFormatters.FormatIncomeCategory(model.IncomeCategoryId, model.IncomeCategoryName);
            }

            return SharedStrings.QuickListItem_IncomeCategoryDbInconsistent;
        }
    }
}

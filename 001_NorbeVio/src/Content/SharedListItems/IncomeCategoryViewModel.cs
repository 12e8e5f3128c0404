/*
 * Adapts an income category to the shared picker item by mapping ID_IncomeCategory, IdBaksystem
 * and Name to the id, back-office id and name, and it keeps the source category.
 */
using NorbeVio.Dal.Models;

namespace NorbeVio.Content.SharedListItems
{
    public class IncomeCategoryViewModel : ListItemPickerViewModelBase
    {
        public IncomeCategory _innerModel;

        public IncomeCategoryViewModel (IncomeCategory category) : base(category.ID_IncomeCategory, category.IdBaksystem, category.Name)
        {
            _innerModel = category;
        }
    }
}

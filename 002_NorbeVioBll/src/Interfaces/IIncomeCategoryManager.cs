/*
 * Income categories: an existence check, one category by id, or all of them.
 */
using System.Collections.Generic;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IIncomeCategoryManager
    {
        bool IncomeCategoriesExist();

        IncomeCategory GetIncomeCategoryById(int id);

        IEnumerable<IncomeCategory> GetIncomeCategories();
    }
}

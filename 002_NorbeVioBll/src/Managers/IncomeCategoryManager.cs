/*
 * Answers income-category queries by delegating each one to the injected repository. It can return
 * all categories, the first whose ID_IncomeCategory equals a given id, or whether any category
 * exists. It keeps no state beyond that repository reference.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
    public class IncomeCategoryManager : IIncomeCategoryManager
    {
        /// <summary>
        /// Set once in the constructor and used by every query.
        /// </summary>
        readonly IIncomeCategoryRepository _incomeCategoryRepository;

        public IncomeCategoryManager(IIncomeCategoryRepository incomeCategoryRepository)
        {
            _incomeCategoryRepository = incomeCategoryRepository;
        }

        public IEnumerable<IncomeCategory> GetIncomeCategories()
        {
            return _incomeCategoryRepository.Get();
        }

        public IncomeCategory GetIncomeCategoryById(int id)
        {
            return _incomeCategoryRepository.FirstOrDefault(x => x.ID_IncomeCategory == id);
        }

        public bool IncomeCategoriesExist()
        {
            return _incomeCategoryRepository.Any();
        }
    }
}

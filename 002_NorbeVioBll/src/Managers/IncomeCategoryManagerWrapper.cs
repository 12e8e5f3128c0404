/*
 * Forwards each IIncomeCategoryManager call unchanged to the manager behind the inherited
 * _lazy.Value, which the base class builds from the factory passed to the constructor. This lets
 * it be used anywhere that interface is expected.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Composition;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
    public class IncomeCategoryManagerWrapper : ContainerObjectWrapper<IIncomeCategoryManager>, IIncomeCategoryManager
    {
        public bool IncomeCategoriesExist()
        {
            return _lazy.Value.IncomeCategoriesExist();
        }

        public IncomeCategory GetIncomeCategoryById(int id)
        {
            return _lazy.Value.GetIncomeCategoryById(id);
        }

        public IEnumerable<IncomeCategory> GetIncomeCategories()
        {
            return _lazy.Value.GetIncomeCategories();
        }

        public IncomeCategoryManagerWrapper(Func<IIncomeCategoryManager> factory) : base(factory)
        {
        }
    }
}

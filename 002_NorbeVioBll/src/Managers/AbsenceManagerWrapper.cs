/*
 * Defers to a real absence manager. Each IAbsenceManager member passes its arguments unchanged to
 * the instance exposed by the base class's _lazy field and returns its result. The constructor
 * hands the factory to ContainerObjectWrapper.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Core.Composition;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
    public class AbsenceManagerWrapper : ContainerObjectWrapper<IAbsenceManager>, IAbsenceManager {
        public List<AbsenceModel> ApplySearch(IEnumerable<VHoursAndCostsList> allAbsenceModel, AbsenceSearchParameters searchParams) => _lazy.Value.ApplySearch(allAbsenceModel, searchParams);

        public IEnumerable<VHoursAndCostsList> GetAllAbsences(Enums.SortingFieldId sortingId, Enums.SortingOrder sortingOrder) => _lazy.Value.GetAllAbsences(sortingId, sortingOrder);

        public void CreateAbsences(AbsencesCreationModel model) => _lazy.Value.CreateAbsences(model);

        public AbsenceManagerWrapper(Func<IAbsenceManager> factory) : base(factory) { }
    }
}

/*
 * Contract for absences. GetAllAbsences returns VHoursAndCostsList rows sorted by a field and an
 * order, and ApplySearch turns such rows into a filtered list of AbsenceModel.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IAbsenceManager
    {
        List<AbsenceModel> ApplySearch(IEnumerable<VHoursAndCostsList> allAbsenceModel, AbsenceSearchParameters searchParams);

        IEnumerable<VHoursAndCostsList> GetAllAbsences(SortingFieldId sortingId, SortingOrder sortingOrder);
        void CreateAbsences(AbsencesCreationModel model);
    }
}

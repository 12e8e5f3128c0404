/*
 * Finds wholesaler projects by their IdFraGrossist value. A project is kept only when its
 * FR_Grossist has a GrossistFTP row whose Navn equals the given connection name. Both values are
 * bound as parameters, and only GrossistProsjekt columns are returned.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;
using System.Collections.Generic;

namespace NorbeVio.Dal.Repository
{
    public class GrossistProsjektRepository : BaseRepositoryAsync<GrossistProsjekt>, IGrossistProsjektRepository
    {
        public IEnumerable<GrossistProsjekt> GetGrossistProsjekt(string wholesalerProjectId, string connectionInfoName)
        {
            return GetRows<GrossistProsjekt>("SELECT GrossistProsjekt .* FROM GrossistProsjekt "
                + "JOIN GrossistFTP ON GrossistProsjekt.FR_Grossist = GrossistFTP.FR_Grossist "
                + "WHERE GrossistProsjekt.IdFraGrossist = ? AND GrossistFTP.Navn = ?", new object[] { wholesalerProjectId, connectionInfoName });
        }
    }
}

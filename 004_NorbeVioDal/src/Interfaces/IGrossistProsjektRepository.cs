/*
 * GrossistProsjekt repository with a lookup by wholesaler project id and connection info name,
 * both strings.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    public interface IGrossistProsjektRepository : IBaseRepository<GrossistProsjekt>
    {
        IEnumerable<GrossistProsjekt> GetGrossistProsjekt(string wholesalerProjectId, string connectionInfoName);
    }
}

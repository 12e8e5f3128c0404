/*
 * Looks up the projects a wholesaler offers to a customer and wraps each matching repository row
 * in a WholesalerProjectModel. Rows with an empty customer number are shared by every customer of
 * that wholesaler; other rows must match the given number ignoring case.
 */
using NorbeVio.Bll.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
    public class WholesalerProjectManager : IWholesalerProjectManager
    {
        private readonly IGrossistProsjektRepository _wholesalerProjectRepository;

        public WholesalerProjectManager(IGrossistProsjektRepository wholesalerProjectRepository)
        {
            _wholesalerProjectRepository = wholesalerProjectRepository;
        }

        public IEnumerable<WholesalerProjectModel> GetWholesalerProjects(int wholesalerId, string customerNumber)
        {
            IEnumerable<WholesalerProjectModel> wholesalersProject = new List<WholesalerProjectModel>();

            // A null customer number returns an empty list without querying the repository.
            if (customerNumber == null)
            {
                return wholesalersProject;
            }

            // Matches the same wholesaler id with an empty KundeNr or one equal after lowercasing,
            // so "ab12" matches "AB12". Select is deferred, so models are built when the caller
            // enumerates.
            wholesalersProject = _wholesalerProjectRepository
                .Get(x => x.FR_Grossist == wholesalerId &&
                          (x.KundeNr == string.Empty || x.KundeNr.ToLower() == customerNumber.ToLower()))
                          .Select(x => new WholesalerProjectModel(x));

            return wholesalersProject;
        }
    }
}

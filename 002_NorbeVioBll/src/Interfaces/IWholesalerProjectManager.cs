/*
 * Lists a wholesaler's projects for a given customer number.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IWholesalerProjectManager
    {
        IEnumerable<WholesalerProjectModel> GetWholesalerProjects(int wholesalerId, string customerNumber);
    }
}

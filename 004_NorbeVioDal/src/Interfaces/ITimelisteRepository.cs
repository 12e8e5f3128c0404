/*
 * Adds removal by local id and order id, which reports a bool, and two parameterless Timeliste
 * list queries.
 */
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Interfaces.Base;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    public interface ITimelisteRepository : IBaseRepository<Timeliste>
    {
        bool RemoveByOrderAndLocalId(string localId, int orderId);
        List<Timeliste> GetPersonalHolidays();
        List<Timeliste> GetPersonalSickleave();
    }
}

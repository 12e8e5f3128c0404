/*
 * Timeliste repository that adds a delete by local id and order, plus two queries for hours rows
 * filtered by pay type.
 */
using System.Collections.Generic;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class TimelisteRepository : BaseRepositoryAsync<Timeliste>, ITimelisteRepository
    {
        public bool RemoveByOrderAndLocalId(string localId, int orderId)
        {
            // Parameters bind to the ? placeholders in order, LokalId first. True is returned only
            // when at least one row was deleted.
            var sql = "DELETE FROM Timeliste WHERE LokalId=? AND IdOrdre=?";
            return Execute(sql, localId, orderId) > 0;
        }

        public List<Timeliste> GetPersonalHolidays()
        {
            // The filter tests Lonnsart columns, so Timeliste rows without a matching Lonnsart
            // drop out despite the LEFT JOIN. This query differs from GetPersonalSickleave only in
            // HoursType 2 versus 3.
            string sql = "SELECT *"
                         + " FROM Timeliste " +
                         " LEFT JOIN Lonnsart ON Lonnsart.IdLonn = Timeliste.IdLonn " +
                         " WHERE Lonnsart.Enhet = 0 AND Lonnsart.HoursType = 2 AND Antall > 0";

            return GetRows<Timeliste>(sql);
        }

        public List<Timeliste> GetPersonalSickleave()
        {
            string sql = "SELECT *"
                         + " FROM Timeliste " +
                         " LEFT JOIN Lonnsart ON Lonnsart.IdLonn = Timeliste.IdLonn " +
                         " WHERE Lonnsart.Enhet = 0 AND Lonnsart.HoursType = 3 AND Antall > 0";

            return GetRows<Timeliste>(sql);
        }
    }
}

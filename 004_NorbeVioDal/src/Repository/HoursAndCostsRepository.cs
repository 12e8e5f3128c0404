/*
 * Totals logged quantities from hour and time list data, and creates the LokalID keys used by
 * TidAnnet rows. The totals use SQLite total(), which gives 0.0 rather than null when nothing
 * matches. Several filters treat an id of 0 as no filter. Local ids are date-time strings from
 * DateHelper, made unique by stepping forward one second at a time.
 */
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;
using System;

namespace NorbeVio.Dal.Repository
{
    class HoursAndCostsRepository : BaseRepositoryAsync<TidAnnet>, IHoursAndCostsRepository
    {
        public double GetHoursToday()
        {
            return ExecuteScalar<double>("SELECT Result FROM get_hours_today");
        }

        public double GetHoursThisWeek()
        {
            return ExecuteScalar<double>("SELECT Result FROM get_hours_this_week");
        }

        public double GetHoursUsed(int orderId, int salaryCodeId, int employeeId)
        {
            // For order 12 with salaryCodeId 0 and employeeId 5, the WHERE becomes IdOrdre = 12
            // AND IdAns = 5 AND Enhet = hours AND HoursType < 4, because a zero id drops its
            // condition. The Enhet test also drops rows that have no Lonnsart match, despite the
            // LEFT JOIN.
            var query = "SELECT total(Antall) AS TimelisteAmount " +
                        "FROM HoursAndCostsInfoView " +
                        "LEFT JOIN Lonnsart ON Lonnsart.IdLonn = HoursAndCostsInfoView.IdLonn " +
                        "WHERE HoursAndCostsInfoView.IdOrdre = " + orderId +
                        " AND " + (salaryCodeId != 0 ? "HoursAndCostsInfoView.IdLonn = " + salaryCodeId + " AND " : "") +
                        (employeeId != 0 ? "HoursAndCostsInfoView.IdAns = " + employeeId + " AND " : "") +
                        "Lonnsart.Enhet = " + (int)UnitsOfMeasure.Time + " AND Lonnsart.HoursType < 4";

            return ExecuteScalar<double>(query);
        }

        public double GetHoursToday(int orderId)
        {
            // A row counts with factor 1 only when its date equals date('now'), which SQLite
            // evaluates in UTC, and with 0 otherwise.
            var query = "SELECT total(Antall * CASE WHEN date(HoursAndCostsInfoView.Dato) = date ('now') THEN 1 ELSE 0 END) AS TimelisteAmount " +
                        "FROM HoursAndCostsInfoView " +
                        "LEFT JOIN Lonnsart ON Lonnsart.IdLonn = HoursAndCostsInfoView.IdLonn " +
                        "WHERE HoursAndCostsInfoView.IdOrdre = " + orderId +
                        " AND Lonnsart.Enhet = " + (int)UnitsOfMeasure.Time + " AND Lonnsart.HoursType < 4";

            return ExecuteScalar<double>(query);
        }

        public double GetDistanceForOrder(int orderId, int salaryCodeId)
        {
            // Sums only salary codes measured in kilometres, limited to one code when salaryCodeId
            // is not 0.
            var query = "SELECT total(Antall) AS Result FROM Timeliste " +
                        "LEFT JOIN Lonnsart ON Lonnsart.IdLonn = Timeliste.IdLonn " +
                        "WHERE Timeliste.IdOrdre = ? AND " +
                        (salaryCodeId != 0 ? "Timeliste.IdLonn = " + salaryCodeId + " AND " : "") +
                        "Lonnsart.Enhet = ?";

            return ExecuteScalar<double>(query, new object[] { orderId, (int)UnitsOfMeasure.Kilometers });
        }
        
        public double GetHoursForDate(long employeeId, long salaryCodeId, DateTime date, string localId)
        {
            // Totals one employee's quantity on one calendar day and leaves out any row with the
            // given LokalId. A null localId becomes an empty string.
            string query = "SELECT total(Antall) AS 'isAmountOfHoursOk' " +
                           "FROM Timeliste " +
                           "LEFT JOIN Lonnsart ON Lonnsart.IdLonn = Timeliste.IdLonn " +
                           "WHERE date(Dato) = date('" + DateHelper.GetDbDateString(date.Date) + "') " +
                           "AND LokalId != ? " +
                           "AND idAns = " + employeeId;

            // Only positive salary code ids add a filter, so 0 or below counts every code.
            if (salaryCodeId > 0)
            {
                query += " AND Lonnsart.IdLonn = " + salaryCodeId;
            }

            return ExecuteScalar<double>(query, new object[] { localId ?? string.Empty });
        }

        public double GetHoursForDateSpan(long employeeId, long salaryCodeId, DateTime fromDate, DateTime toDate, string localId)
        {
            // Both bounds are inclusive, since each side compares calendar dates only.
            string query = "SELECT total(Antall) AS 'isAmountOfHoursOk' " +
                           "FROM Timeliste " +
                           "LEFT JOIN Lonnsart ON Lonnsart.IdLonn = Timeliste.IdLonn " +
                           "WHERE date(Dato) >= date('" + DateHelper.GetDbDateString(fromDate) + "') " +
                           "AND date(Dato) <= date('" + DateHelper.GetDbDateString(toDate) + "') " +
                           "AND LokalId != ? " +
                           "AND idAns = " + employeeId;                

            if (salaryCodeId > 0)
            {
                query += " AND Lonnsart.IdLonn = " + salaryCodeId;
            }
            
            return ExecuteScalar<double>(query, new object[] { localId ?? string.Empty });
        }

        public long GetMaxTimesPerSalaryCode(DateTime date, long employeeId, long salaryCodeId, string localId)
        {
            // The LokalId exclusion and its parameter are added together, so the placeholder count
            // always matches the argument array.
            var query = "SELECT COUNT(*) FROM TidAnnet " +
                           "WHERE date(Dato) = date('" + DateHelper.GetDbDateString(date) + "') " +
                           "AND IdLonn = " + salaryCodeId +
                           " AND IdAns = " + employeeId +
                           (string.IsNullOrEmpty(localId) ? "" : " AND LokalId != ?");

            return ExecuteScalar<long>(query, string.IsNullOrEmpty(localId) ? new object[0] : new object[] { localId });
        }

        public string GenerateLocalId()
        {
            var date = DateTime.Now;
            string id = string.Empty;
            bool isAvailable = false;
            // Starts from the current time and moves one second later for each id already taken;
            // for example, a clash at 10:15:00 tries 10:15:01 next. Each attempt costs one lookup.
            while (!isAvailable)
            {
                id = DateHelper.GetDbDateTimeString(date, false);

                if (FirstOrDefault(x => x.LokalID == id) == null)
                {
                    isAvailable = true;
                }
                else
                {
                    date = date + new TimeSpan(0, 0, 1);
                }
            }

            return id;
        }

        public string GenerateNextLocalId(string localId)
        {
            // A null localId starts from the current time. Otherwise localId must be a string that
            // GetNullableDateTime turns into a value. The result is one second later and is not
            // checked against stored rows.
            DateTime localDate = DateHelper.GetNullableDateTime(localId ?? DateHelper.GetDbDateTimeString(DateTime.Now, false)).Value;
            string nextId = DateHelper.GetDbDateTimeString(localDate.AddSeconds(1), false);

            return nextId;
        }

        public TidAnnet[] GetLinkedRecords(TidAnnet tidAnnet)
        {
            // Matches on all four start and end times, so the given record itself is among the
            // results when it is stored.
            return Get(t => t.SluttTid == tidAnnet.SluttTid && t.StartTid == tidAnnet.StartTid && t.ReellSluttTid == tidAnnet.ReellSluttTid && t.ReellStartTid == tidAnnet.ReellStartTid);
        }
    }
}

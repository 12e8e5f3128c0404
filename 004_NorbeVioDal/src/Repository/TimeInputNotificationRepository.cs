/*
 * Reads time-list rows for notifications. Every query joins Timeliste with its pay type in
 * Lonnsart and its employee in Settings, and keeps only pay types with Enhet 0. The week variants
 * add a date window, and the unsynced variants also require a TidAnnet row with a negative IdTid.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;
using NorbeVio.Dal.Core;

namespace NorbeVio.Dal.Repository
{
    public class TimeInputNotificationRepository : BaseRepositoryAsync<TimeInput>, ITimeInputNotificationRepository
    {
        public List<TimeInput> GetRegisteredTimeRecordsForLastBusinessDay()
        {
            // There is no date condition here. Rows without a Lonnsart match are dropped as well,
            // since their NULL Enhet fails the WHERE.
            return GetRows<TimeInput>("SELECT * FROM Timeliste " +
                   "LEFT JOIN Lonnsart ON Lonnsart.IdLonn = Timeliste.IdLonn " +
                   "JOIN Settings ON Settings.IdAns = Timeliste.IdAns " +
                   "WHERE Lonnsart.Enhet = 0");
        }

        public List<TimeInput> GetRegisteredTimeRecordsForLastBusinessWeek(DateTime lastBusinessDayOfWeek)
        {
            var lastBusinessDayString = DateHelper.ConvertToSqlDateText(lastBusinessDayOfWeek, true);
            return GetRows<TimeInput>("SELECT * FROM Timeliste " +
                   "LEFT JOIN Lonnsart ON Lonnsart.IdLonn = Timeliste.IdLonn " +
                   "JOIN Settings ON Settings.IdAns = Timeliste.IdAns " +
                   "WHERE date(Timeliste.Dato) >= date('" + lastBusinessDayString + "', 'localtime', '-7 days', 'weekday 1') " +
                   "AND date(Timeliste.Dato) < date('" + lastBusinessDayString + "', 'localtime') " +
                   "AND Lonnsart.Enhet = 0 ");
        }

        public List<TimeInput> GetUnsyncedTimeRecordsForLastBusinessDay()
        {
            return GetRows<TimeInput>("SELECT * FROM Timeliste " +
                   "LEFT JOIN Lonnsart ON Lonnsart.IdLonn = Timeliste.IdLonn " +
                   "JOIN Settings ON Settings.IdAns = Timeliste.IdAns " +
                   "LEFT JOIN TidAnnet ON TidAnnet.LokalID = Timeliste.LokalID " +
                   "WHERE Lonnsart.Enhet = 0 AND TidAnnet.IdTid < 0");
        }

        public List<TimeInput> GetUnsyncedTimeRecordsForLastBusinessWeek(DateTime lastBusinessDayOfWeek)
        {
            var lastBusinessDayString = DateHelper.ConvertToSqlDateText(lastBusinessDayOfWeek, true);
            return GetRows<TimeInput>("SELECT * FROM Timeliste " +
                   "LEFT JOIN Lonnsart ON Lonnsart.IdLonn = Timeliste.IdLonn " +
                   "JOIN Settings ON Settings.IdAns = Timeliste.IdAns " +
                   "LEFT JOIN TidAnnet ON TidAnnet.LokalID = Timeliste.LokalID " +
                   "WHERE date(Timeliste.Dato) >= date('" + lastBusinessDayString + "', 'localtime', '-7 days', 'weekday 1') " +
                   "AND date(Timeliste.Dato) < date('" + lastBusinessDayString + "', 'localtime') " +
                   "AND Lonnsart.Enhet = 0 AND TidAnnet.IdTid < 0");
        }
    }
}

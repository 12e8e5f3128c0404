/*
 * Reads the timer registrations whose StartTime falls within a given range.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class ReportTimersRepository : BaseRepositoryAsync<VReportTimeRegistration>, IReportTimersRepository
    {
        public List<VReportTimeRegistration> GetTimeRegistrations(DateTime from, DateTime to)
        {
            // Both bounds are inclusive and are formatted as date-time text by DateHelper, so a
            // row starting exactly at the to value is included.
            return GetRows<VReportTimeRegistration>("SELECT * FROM TMSReportView " +
                                                    $"WHERE StartTime >= '{DateHelper.GetDbDateTimeString(from, false)}' AND StartTime <= '{DateHelper.GetDbDateTimeString(to, false)}'");
        }
    }
}

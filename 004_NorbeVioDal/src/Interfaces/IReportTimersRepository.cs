/*
 * Adds to the VReportTimeRegistration repository a query for time registrations between two dates.
 */
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Interfaces.Base;
using System;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    public interface IReportTimersRepository : IBaseRepository<VReportTimeRegistration>
    {
        List<VReportTimeRegistration> GetTimeRegistrations(DateTime from, DateTime to);
    }
}

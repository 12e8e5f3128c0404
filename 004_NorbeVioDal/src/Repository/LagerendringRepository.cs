/*
 * Splits Lagerendring rows into four sets by Type, 0 or 1, and by whether Beholdning is positive
 * or negative. Each method applies one such predicate through the base repository's Get. A row
 * with Beholdning 0 falls in none of the four sets, and a Type other than 0 or 1 is never
 * returned.
 */
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;
using System;
using System.Collections.Generic;

namespace NorbeVio.Dal.Repository
{
    internal class LagerendringRepository : BaseRepositoryAsync<Lagerendring>, ILagerendringRepository
    {
        public IEnumerable<Lagerendring> GetItemsAddedInOffice()
        {
            return Get(l => l.Type == 0 && l.Beholdning > 0);
        }

        public IEnumerable<Lagerendring> GetItemsTakenInOffice()
        {
            return Get(l => l.Type == 0 && l.Beholdning < 0);
        }

        public IEnumerable<Lagerendring> GetItemsAddedByOtherPDA()
        {
            return Get(l => l.Type == 1 && l.Beholdning > 0);
        }

        public IEnumerable<Lagerendring> GetItemsTakenByOtherPDA()
        {
            return Get(l => l.Type == 1 && l.Beholdning < 0);
        }
    }
}

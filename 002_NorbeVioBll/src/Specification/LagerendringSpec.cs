/*
 * Predicate keeping Lagerendring rows whose Type is 0 or 1 and whose Beholdning is nonzero; the
 * four clauses reduce to that.
 */
using NorbeVio.Dal.Models;
using System;
using System.Linq.Expressions;

namespace NorbeVio.Bll.Specification
{
    internal static class LagerendringSpec
    {
        public static Expression<Func<Lagerendring, bool>> StoreMovements { get
            => i => (i.Type == 0 && i.Beholdning > 0) || (i.Type == 0 && i.Beholdning < 0) || (i.Type == 1 && i.Beholdning > 0) || (i.Type == 1 && i.Beholdning < 0);
        }
    }
}

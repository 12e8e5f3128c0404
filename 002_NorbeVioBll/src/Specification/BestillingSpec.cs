/*
 * Expression predicate matching Bestilling rows where Sendt is 1 and AlleMottatt, cast to int, is
 * not 1.
 */
using NorbeVio.Dal.Models;
using System;
using System.Linq.Expressions;

namespace NorbeVio.Bll.Specification
{
    internal static class BestillingSpec
    {
        public static Expression<Func<Bestilling, bool>> PurchaseOrders { get
            => i => i.Sendt == 1 && (int)i.AlleMottatt != 1;
        }
    }
}

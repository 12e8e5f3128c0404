/*
 * Lagerendring repository that splits changes four ways: added or taken, in the office or by
 * another PDA. This matches PurchaseOrderReceiveType values 7 to 10.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    public interface ILagerendringRepository : IBaseRepository<Lagerendring>
    {
        IEnumerable<Lagerendring> GetItemsAddedInOffice();
        IEnumerable<Lagerendring> GetItemsTakenInOffice();
        IEnumerable<Lagerendring> GetItemsAddedByOtherPDA();
        IEnumerable<Lagerendring> GetItemsTakenByOtherPDA();
    }
}

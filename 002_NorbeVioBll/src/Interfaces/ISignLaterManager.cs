/*
 * Lists signature items still pending and reports whether any exist.
 */
using System.Collections.Generic;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface ISignLaterManager
    {
        List<VSignLater> GetItemsToSign();
        bool HasItemsToSign();
    }
}

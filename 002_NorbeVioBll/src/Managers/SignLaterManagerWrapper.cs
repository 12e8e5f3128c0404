/*
 * Implements ISignLaterManager by forwarding both queries unchanged to the instance reached
 * through the inherited _lazy field, whose factory is passed to the base constructor.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Composition;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
    public class SignLaterManagerWrapper : ContainerObjectWrapper<ISignLaterManager>, ISignLaterManager
    {
        public List<VSignLater> GetItemsToSign() => _lazy.Value.GetItemsToSign();
        
        public bool HasItemsToSign() => _lazy.Value.HasItemsToSign();

        public SignLaterManagerWrapper(Func<ISignLaterManager> factory) : base(factory)
        {
        }
    }
}

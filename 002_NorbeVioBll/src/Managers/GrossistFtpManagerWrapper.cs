using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Services.SupplierRemote;
using NorbeVio.Core.Composition;
using System;
using System.Collections.Generic;

namespace NorbeVio.Bll.Managers
{
    /// <summary>
    /// Forwards every IGrossistFtpManager call to an instance the factory builds lazily on first
    /// use.
    /// </summary>
    public class GrossistFtpManagerWrapper : ContainerObjectWrapper<IGrossistFtpManager>, IGrossistFtpManager
    {
        public bool SuppliersForCommunicationExist()
        {
            return _lazy.Value.SuppliersForCommunicationExist();
        }

        public List<SupplierItemModel> GetSuppliersForCommunication()
        {
            return _lazy.Value.GetSuppliersForCommunication();
        }

        public List<SupplierItemModel> GetConnectionsForQuery()
        {
            return _lazy.Value.GetConnectionsForQuery();
        }

        public bool HasConnectionsForSupplierQuery()
        {
            return _lazy.Value.HasConnectionsForSupplierQuery();
        }

        public bool HasMoreThanOneSupplierForCommunication()
        {
            return _lazy.Value.HasMoreThanOneSupplierForCommunication();
        }

        /// <summary>
        /// Pure pass-through; the choice between the SOAP and FTP settings is made in the wrapped
        /// manager.
        /// </summary>
        public SupplierConnectionInfo PrepareConnectionInfo(int supplierConnectionId)
        {
            return _lazy.Value.PrepareConnectionInfo(supplierConnectionId);
        }

        /// <summary>
        /// The result is returned unchanged, so the wrapped manager's deferred mapping still runs
        /// each time it is enumerated.
        /// </summary>
        public IEnumerable<WholesalerConnectionModel> GetAll()
        {
            return _lazy.Value.GetAll();
        }

        /// <summary>
        /// Pure pass-through; a null result can mean id 0 or a connection that was not found.
        /// </summary>
        public WholesalerConnectionModel GetById(int wholesalerConnectionId)
        {
            return _lazy.Value.GetById(wholesalerConnectionId);
        }

        /// <summary>
        /// The factory runs on first member access, not here.
        /// </summary>
        public GrossistFtpManagerWrapper(Func<IGrossistFtpManager> factory) : base(factory)
        {

        }
    }
}

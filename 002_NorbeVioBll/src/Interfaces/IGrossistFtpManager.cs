/*
 * Contract for wholesaler connections: existence and count checks, suppliers for communication,
 * connections for queries, and connection models by id or for all.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Services.SupplierRemote;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IGrossistFtpManager
    {
        bool SuppliersForCommunicationExist();

        List<SupplierItemModel> GetSuppliersForCommunication();

        List<SupplierItemModel> GetConnectionsForQuery();

        bool HasConnectionsForSupplierQuery();

        bool HasMoreThanOneSupplierForCommunication();

        /// <summary>
        /// Builds a SupplierConnectionInfo from a connection id.
        /// </summary>
        SupplierConnectionInfo PrepareConnectionInfo(int supplierConnectionId);

        IEnumerable<WholesalerConnectionModel> GetAll();

        WholesalerConnectionModel GetById(int wholesalerConnectionId);
    }
}

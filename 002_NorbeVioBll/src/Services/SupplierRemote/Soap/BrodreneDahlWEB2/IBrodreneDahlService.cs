/*
 * WCF service contract with a single StockQuery operation that takes and returns a
 * CheckSupplierRequest.
 */
using System.ServiceModel;

namespace NorbeVio.Bll.Services.SupplierRemote.Soap.BrodreneDahlWEB2
{
    [ServiceContract]
    public interface IBrodreneDahlService
    {
        [OperationContract]
        CheckSupplierRequest StockQuery(CheckSupplierRequest request);
    }
}

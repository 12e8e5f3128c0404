/*
 * A WCF client proxy whose StockQuery forwards the request to the ClientBase channel and returns
 * whatever that channel returns.
 */
using NorbeVio.Bll.BrodreneDahlWS;
using System.ServiceModel;

namespace NorbeVio.Bll.Services.SupplierRemote.Soap.BrodreneDahlWEB2
{
    internal class BrodreneDahlService : ClientBase<IBrodreneDahlService>, IBrodreneDahlService
    {
        public CheckSupplierRequest StockQuery(CheckSupplierRequest request)
        {
            return Channel.StockQuery(request);
        }
    }
}

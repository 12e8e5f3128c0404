using System.CodeDom.Compiler;
using System.ServiceModel;

namespace NorbeVio.Bll.FennoRixWS
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace = "http://fennorix.no/", ConfigurationName = "FennoRixWS.WebService_HandymanWSSoap")]
    public interface WebService_HandymanWSSoap
    {
        // CODEGEN: Parameter 'result' requires additional schema information that cannot be captured using the parameter mode.
        [OperationContract(AsyncPattern = true, Action = "http://fennorix.no/WebService_HandymanWS/stockquery", ReplyAction = "*")]
        [XmlSerializerFormat]
        System.IAsyncResult Beginstockquery(stockqueryRequest request, System.AsyncCallback callback, object asyncState);

        stockqueryResponse Endstockquery(System.IAsyncResult result);

        // CODEGEN: Parameter 'result' requires additional schema information that cannot be captured using the parameter mode.
        [OperationContract(AsyncPattern = true, Action = "http://fennorix.no/WebService_HandymanWS/getprojectlist", ReplyAction = "*")]
        [XmlSerializerFormat]
        System.IAsyncResult Begingetprojectlist(getprojectlistRequest request, System.AsyncCallback callback, object asyncState);

        getprojectlistResponse Endgetprojectlist(System.IAsyncResult result);

        // CODEGEN: Parameter 'result' requires additional schema information that cannot be captured using the parameter mode.
        [OperationContract(AsyncPattern = true, Action = "http://fennorix.no/WebService_HandymanWS/getwarehouses", ReplyAction = "*")]
        [XmlSerializerFormat]
        System.IAsyncResult Begingetwarehouses(getwarehousesRequest request, System.AsyncCallback callback, object asyncState);

        getwarehousesResponse Endgetwarehouses(System.IAsyncResult result);
    }
}

using System.ServiceModel;

namespace NorbeVio.Bll.BrodreneDahlWS
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace="http://www.dahl.no/", ConfigurationName="BrodreneDahlWS.OrderServiceSoap")]
    public interface OrderServiceSoap
    {
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://www.dahl.no/GetDeliveryInfo", ReplyAction="*")]
        System.IAsyncResult BeginGetDeliveryInfo(GetDeliveryInfoRequest request, System.AsyncCallback callback, object asyncState);
        
        GetDeliveryInfoResponse EndGetDeliveryInfo(System.IAsyncResult result);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://www.dahl.no/SubmitOrder", ReplyAction="*")]
        System.IAsyncResult BeginSubmitOrder(SubmitOrderRequest request, System.AsyncCallback callback, object asyncState);
        
        SubmitOrderResponse EndSubmitOrder(System.IAsyncResult result);
    }
}

namespace NorbeVio.Bll.BrodreneDahlWS {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetDeliveryInfoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDeliveryInfo", Namespace="http://www.dahl.no/", Order=0)]
        public GetDeliveryInfoRequestBody Body;
        
        public GetDeliveryInfoRequest() {
        }
        
        public GetDeliveryInfoRequest(GetDeliveryInfoRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.dahl.no/")]
    public class GetDeliveryInfoRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string userName;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string password;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public NorbeVio.Bll.BrodreneDahlWS.Order order;
        
        public GetDeliveryInfoRequestBody() {
        }
        
        public GetDeliveryInfoRequestBody(string userName, string password, NorbeVio.Bll.BrodreneDahlWS.Order order) {
            this.userName = userName;
            this.password = password;
            this.order = order;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetDeliveryInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetDeliveryInfoResponse", Namespace="http://www.dahl.no/", Order=0)]
        public GetDeliveryInfoResponseBody Body;
        
        public GetDeliveryInfoResponse() {
        }
        
        public GetDeliveryInfoResponse(GetDeliveryInfoResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.dahl.no/")]
    public class GetDeliveryInfoResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public NorbeVio.Bll.BrodreneDahlWS.Order GetDeliveryInfoResult;
        
        public GetDeliveryInfoResponseBody() {
        }
        
        public GetDeliveryInfoResponseBody(NorbeVio.Bll.BrodreneDahlWS.Order GetDeliveryInfoResult) {
            this.GetDeliveryInfoResult = GetDeliveryInfoResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class SubmitOrderRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SubmitOrder", Namespace="http://www.dahl.no/", Order=0)]
        public SubmitOrderRequestBody Body;
        
        public SubmitOrderRequest() {
        }
        
        public SubmitOrderRequest(SubmitOrderRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.dahl.no/")]
    public class SubmitOrderRequestBody {
        
        public SubmitOrderRequestBody() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class SubmitOrderResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SubmitOrderResponse", Namespace="http://www.dahl.no/", Order=0)]
        public SubmitOrderResponseBody Body;
        
        public SubmitOrderResponse() {
        }
        
        public SubmitOrderResponse(SubmitOrderResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.dahl.no/")]
    public class SubmitOrderResponseBody {
        
        public SubmitOrderResponseBody() {
        }
    }
}

namespace NorbeVio.Bll.HandymanXmlWS {
    using System.ServiceModel;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetWarehouses", WrapperNamespace="http://www.vendor.example/WholesalerService", IsWrapped=true)]
    public class GetWarehousesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.vendor.example/WholesalerService", Order=0)]
        public Instillinger instillinger;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.vendor.example/WholesalerService", Order=1)]
        public GrossistFtp grossistftp;
        
        public GetWarehousesRequest() {
        }
        
        public GetWarehousesRequest(Instillinger instillinger, GrossistFtp grossistftp) {
            this.instillinger = instillinger;
            this.grossistftp = grossistftp;
        }
    }
}

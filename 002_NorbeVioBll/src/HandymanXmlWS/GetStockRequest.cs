namespace NorbeVio.Bll.HandymanXmlWS {
    using System.Xml.Serialization;
    using System.ServiceModel;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetStock", WrapperNamespace="http://www.vendor.example/WholesalerService", IsWrapped=true)]
    public class GetStockRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.vendor.example/WholesalerService", Order=0)]
        public Instillinger instillinger;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.vendor.example/WholesalerService", Order=1)]
        public GrossistFtp grossistftp;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.vendor.example/WholesalerService", Order=2)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ArticleRequest StockQuery;
        
        public GetStockRequest() {
        }
        
        public GetStockRequest(Instillinger instillinger, GrossistFtp grossistftp, ArticleRequest StockQuery) {
            this.instillinger = instillinger;
            this.grossistftp = grossistftp;
            this.StockQuery = StockQuery;
        }
    }
}

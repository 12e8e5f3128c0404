namespace NorbeVio.Bll.HandymanXmlWS {
    using System.Xml.Serialization;
    using System.ServiceModel;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetStockResponse", WrapperNamespace="http://www.vendor.example/WholesalerService", IsWrapped=true)]
    public class GetStockResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.vendor.example/WholesalerService", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ArticleResponse StockQuery;
        
        public GetStockResponse() {
        }
        
        public GetStockResponse(ArticleResponse StockQuery) {
            this.StockQuery = StockQuery;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetWarehousesResponse", WrapperNamespace="http://www.vendor.example/WholesalerService", IsWrapped=true)]
    public class GetWarehousesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.vendor.example/WholesalerService", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public WarehousesResponseType Warehouses;
        
        public GetWarehousesResponse() {
        }
        
        public GetWarehousesResponse(WarehousesResponseType Warehouses) {
            this.Warehouses = Warehouses;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetProjectsResponse", WrapperNamespace="http://www.vendor.example/WholesalerService", IsWrapped=true)]
    public class GetProjectsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.vendor.example/WholesalerService", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ProjectListType Projects;
        
        public GetProjectsResponse() {
        }
        
        public GetProjectsResponse(ProjectListType Projects) {
            this.Projects = Projects;
        }
    }
}

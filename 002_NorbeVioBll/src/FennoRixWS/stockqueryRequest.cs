namespace NorbeVio.Bll.FennoRixWS
{
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.ServiceModel;

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="stockquery", WrapperNamespace="http://fennorix.no/", IsWrapped=true)]
    public class stockqueryRequest
    {
        [XmlElementAttribute(Namespace="http://Fennorix.Handyman.Schemas/StockQueryRequest")]
        [MessageBodyMemberAttribute(Namespace="http://Fennorix.Handyman.Schemas/StockQueryRequest", Order=0)]
        public StockQuery StockQuery;
        
        public stockqueryRequest()
        {
        }
        
        public stockqueryRequest(StockQuery StockQuery)
        {
            this.StockQuery = StockQuery;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="stockqueryResponse", WrapperNamespace="http://fennorix.no/", IsWrapped=true)]
    public class stockqueryResponse
    {
        [XmlElementAttribute(Namespace="http://Fennorix.Handyman.Schemas/StockQueryResponse")]
        [MessageBodyMemberAttribute(Namespace="http://Fennorix.Handyman.Schemas/StockQueryResponse", Order=0)]
        public StockQuery1 StockQuery;
        
        public stockqueryResponse()
        {
        }
        
        public stockqueryResponse(StockQuery1 StockQuery)
        {
            this.StockQuery = StockQuery;
        }
    }
}

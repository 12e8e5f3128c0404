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
    [MessageContractAttribute(WrapperName="getprojectlist", WrapperNamespace="http://fennorix.no/", IsWrapped=true)]
    public class getprojectlistRequest
    {
        [XmlElementAttribute(Namespace="http://Fennorix.Handyman.Schemas")]
        [MessageBodyMemberAttribute(Namespace="http://Fennorix.Handyman.Schemas", Order=0)]
        public ProjectlistReq ProjectlistReq;
        
        public getprojectlistRequest()
        {
        }
        
        public getprojectlistRequest(ProjectlistReq ProjectlistReq)
        {
            this.ProjectlistReq = ProjectlistReq;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="getprojectlistResponse", WrapperNamespace="http://fennorix.no/", IsWrapped=true)]
    public class getprojectlistResponse
    {
        [XmlElementAttribute(Namespace="http://Fennorix.Handyman.Schemas")]
        [MessageBodyMemberAttribute(Namespace="http://Fennorix.Handyman.Schemas", Order=0)]
        public ProjectList ProjectList;
        
        public getprojectlistResponse()
        {
        }
        
        public getprojectlistResponse(ProjectList ProjectList)
        {
            this.ProjectList = ProjectList;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="getwarehouses", WrapperNamespace="http://fennorix.no/", IsWrapped=true)]
    public class getwarehousesRequest
    {
        [XmlElementAttribute(Namespace="http://Fennorix.Handyman.Schemas")]
        [MessageBodyMemberAttribute(Namespace="http://Fennorix.Handyman.Schemas", Order=0)]
        public WareHouseReq WareHouseReq;
        
        public getwarehousesRequest()
        {
        }
        
        public getwarehousesRequest(WareHouseReq WareHouseReq)
        {
            this.WareHouseReq = WareHouseReq;
        }
    }

    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="getwarehousesResponse", WrapperNamespace="http://fennorix.no/", IsWrapped=true)]
    public class getwarehousesResponse
    {
        [XmlElementAttribute(Namespace="http://Fennorix.Handyman.Schemas")]
        [MessageBodyMemberAttribute(Namespace="http://Fennorix.Handyman.Schemas", Order=0)]
        public Warehouses Warehouses;
        
        public getwarehousesResponse()
        {
        }
        
        public getwarehousesResponse(Warehouses Warehouses)
        {
            this.Warehouses = Warehouses;
        }
    }
}

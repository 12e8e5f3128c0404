namespace NorbeVio.Bll.HandymanXmlWS {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.zenvotor.com/WholesalerService")]
    public enum TransportCodes {
        
        Send,
        
        Fetch,
        
        Courier,
    }
}

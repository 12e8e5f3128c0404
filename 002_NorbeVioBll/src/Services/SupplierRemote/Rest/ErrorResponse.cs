/*
 * Describes the XML Error reply; both REST clients read ErrorCode and ErrorMessage from it to
 * build exception text.
 */
using System.Xml.Serialization;

namespace NorbeVio.Bll.Services.SupplierRemote.Rest
{
    [XmlRoot(ElementName="Error")]
    public class ErrorResponse
    {
        [XmlElement(ElementName="ErrorCode")]
        public string ErrorCode {get;set;}
        [XmlElement(ElementName="ErrorMessage")]
        public string ErrorMessage {get;set;}
    }
}

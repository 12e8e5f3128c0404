/*
 * Classes shaped for XmlSerializer: an Envelope root in the SOAP 1.1 envelope namespace whose Body
 * holds a PurchaseOrderRequest, written as a SendOrder element in its own namespace. XmlSerializer
 * needs the public parameterless constructors.
 */
using NorbeVio.Bll.Services.SupplierRemote;
using System.Xml.Serialization;

namespace NorbeVio.Bll.Managers.Reports
{
    [XmlRoot("Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
    public class SoapWrapper
    {
        public SoapBody Body { get; set; }

        public SoapWrapper()
        {
        }
    }

    public class SoapBody
    {
        [XmlElement("SendOrder", Namespace = "http://www.zenvotor.com/WholesalerService")]
        public PurchaseOrderRequest SendOrder { get; set; }

        public SoapBody()
        {
        }
    }
}

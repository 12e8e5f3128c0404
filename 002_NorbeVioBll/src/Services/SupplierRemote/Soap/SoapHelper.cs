/*
 * Shared SOAP plumbing for the supplier clients. An instance posts a serialized request object
 * inside a hand-built SOAP 1.1 envelope over HTTP and reads back one payload element. The static
 * HandleCommunicationException maps WCF and timeout failures to SupplierClientException reasons
 * for the clients that use generated proxies.
 */
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers.Xml;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Services.SupplierRemote.Soap
{
    class SoapHelper
    {
        private readonly string _serviceUrl;
        private readonly string _userName;
        private readonly string _password;
        private readonly string _defaultSoapNamespace;

        public SoapHelper(string serviceUrl, string userName, string password, string defaultSoapNamespace)
        {
            _userName = userName;
            _password = password;
            _defaultSoapNamespace = defaultSoapNamespace;
            _serviceUrl = serviceUrl;
        }

        /// <summary>
        /// Builds a new HttpClient and handler on each call, and both are disposed when the call
        /// ends; the credentials are offered for HTTP authentication, and soapAction goes out as
        /// the SOAPAction header.
        /// </summary>
        public async Task<TResponse> InvokeSoap<TRequest, TResponse>(TRequest request, string soapAction)
        {
            using (var handler = new HttpClientHandler { Credentials = new NetworkCredential(_userName, _password) })
            using (var httpClient = new HttpClient(handler))
            {
                httpClient.DefaultRequestHeaders.Add("SOAPAction", soapAction);

                try
                {
                    // The envelope is assembled as text, with the serialized request placed
                    // between the opening soap:Body tag and the closing tags.
                    var beginning =
                        "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>";
                    var ending = "</soap:Body></soap:Envelope>";
                    var serializer = new XmlSerializer(typeof(TRequest));
                    string xmlRequest;
                    using (StringWriter writer = new StringWriter())
                    {
                        // The XML declaration is omitted because the request is embedded inside
                        // the envelope, which already starts with its own declaration.
                        using (var xmlWriter = XmlWriter.Create(writer, new XmlWriterSettings { OmitXmlDeclaration = true }))
                        {
                            serializer.Serialize(xmlWriter, request);
                        }
                        xmlRequest = writer.ToString();
                    }

                    var content = new StringContent(beginning + xmlRequest + ending, Encoding.UTF8, "text/xml");
                    // The status code is not inspected, so whatever body the service returns is
                    // handed to GetPayloadFromResponse.
                    var result = await httpClient.PostAsync(_serviceUrl, content);
                    var resultContent = await result.Content.ReadAsStringAsync();
                    return GetPayloadFromResponse<TResponse>(resultContent);
                }
                catch (HttpRequestException e)
                {
                    // Only HttpRequestException is converted here; XML parsing and lookup errors
                    // from the response leave the method unchanged.
                    throw new SupplierClientException(SupplierClientException.ExceptionReason.ConnectionFails, e.Message, e);
                }
            }
        }

        /// <summary>
        /// Finds the payload by the element name in T's XmlRoot attribute and deserializes that
        /// element alone; Single throws InvalidOperationException when there are no such elements
        /// or several of them.
        /// </summary>
        private T GetPayloadFromResponse<T>(string response)
        {
            var root = typeof(T).GetAttribute<XmlRootAttribute>(false);
            var xDocument = XDocument.Parse(response);
            var resultString = xDocument.Descendants(_defaultSoapNamespace + root.ElementName).Single().ToString();
            return XmlParser.Parse<T>(resultString);
        }

        /// <summary>
        /// The order of checks matters: FaultException derives from CommunicationException, so it
        /// is tested before the fallback and reported as DataError. Timeouts, inner
        /// HttpRequestExceptions and anything else count as ConnectionFails. Only the
        /// HttpRequestException case keeps the underlying message; the others use the shared
        /// localized text.
        /// </summary>
        public static SupplierClientException HandleCommunicationException(Exception e)
        {
            if (e is TimeoutException)
            {
                return new SupplierClientException(SupplierClientException.ExceptionReason.ConnectionFails,
                    SharedStrings.SupplierRemove_UnknownWholesalerError, e);
            }
            else if (e is FaultException)
            {
                return new SupplierClientException(SupplierClientException.ExceptionReason.DataError,
                    SharedStrings.SupplierRemove_UnknownWholesalerError, e);
            }
            else if (e.InnerException is HttpRequestException)
            {
                return new SupplierClientException(SupplierClientException.ExceptionReason.ConnectionFails,
                    e.InnerException.Message, e);
            }
            else
            {
                return new SupplierClientException(SupplierClientException.ExceptionReason.ConnectionFails,
                    SharedStrings.SupplierRemove_UnknownWholesalerError, e);
            }
        }
    }
}

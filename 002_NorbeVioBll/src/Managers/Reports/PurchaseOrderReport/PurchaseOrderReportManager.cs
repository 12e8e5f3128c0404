/*
 * Turns a purchase order into SOAP-shaped XML for the report pipeline. GenerateReportXmlAsync
 * wraps the order from the parameters in a request, a body and an envelope. It copies company and
 * department data from the settings, the current employee's details and localized label texts into
 * the request. It then serializes the envelope with the soap, xsd and xsi namespace prefixes. The
 * other overrides give the base report manager its file-name prefixes and XSLT asset, and supply
 * no CSS asset.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Services.SupplierRemote;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

namespace NorbeVio.Bll.Managers.Reports.PurchaseOrderReport
{
    /// <summary>
    /// Report manager whose XML comes straight from a supplied purchase order rather than from
    /// database report views.
    /// </summary>
    public class PurchaseOrderReportManager : BaseReportManager<PurchaseOrderReportParameters>
    {
        private static readonly string FileNamePrefix = "purchase_order";
        private static readonly string ShortFileNamePrefix = "PO";

        private static readonly string AssetXsltFileName = "purchase_order_report.xslt";

        private ITerminologyManager _terminologyManager;
        private IEmployeeManager _employeeManager;
        private IAnsatteRepository _ansatteRepository;
        private ISharedPreferences _sharedPreferences;

        /// <summary>
        /// The base class receives null as its order report data provider. This class never uses
        /// one: its XML comes from the parameters, the settings, the employee repository and the
        /// localized strings.
        /// </summary>
        public PurchaseOrderReportManager(IOrderManager orderManager,
            ISettingsManager settingsManager,
            IFileRepository fileRepository,
            ITerminologyManager terminologyManager,
            IEmployeeManager employeeManager,
            IAnsatteRepository ansatteRepository,
            ISharedPreferences sharedPreferences) : base(orderManager, settingsManager, fileRepository, null)
        {
            _terminologyManager = terminologyManager;
            _employeeManager = employeeManager;
            _ansatteRepository = ansatteRepository;
            _sharedPreferences = sharedPreferences;
        }

        public override Task<ReportData> GenerateReportXmlAsync(PurchaseOrderReportParameters parameters, int typeId, bool customXslt)
        {
            // The order from the parameters is nested three levels deep, as request, body and
            // envelope. That nesting is the shape the serializer writes out at the end.
            PurchaseOrderRequest orderRequest = new PurchaseOrderRequest()
            {
                Order = parameters.PurchaseOrder
            };

            SoapBody soapBody = new SoapBody()
            {
                SendOrder = orderRequest
            };

            SoapWrapper soapWrapper = new SoapWrapper()
            {
                Body = soapBody
            };

            // Global settings supply the company, department and installation fields. Local
            // settings supply only the VisAnsNr flag used for name formatting.
            Settings settings = _settingsManager.GetSettings();
            SettingsLocal settingsLocalPo = _settingsManager.GetSettingsLocal();
            // Built from the application language setting, not from the thread culture. A name
            // such as "nb-NO" yields the region code "NO" for LanguageCode2. A name the runtime
            // does not recognise makes the RegionInfo constructor throw ArgumentException.
            RegionInfo currentCulture = new RegionInfo(_sharedPreferences.ApplicationLanguage);
            // The employee record is looked up by the IdAns stored in the settings. Its department
            // name, e-mail, phone, back-system id and name fill the employee fields below.
            Ansatte employee = _ansatteRepository.FindById(settings.IdAns);

            orderRequest.Instillinger.FirmaNavn = settings.FirmaNavn;
            orderRequest.Instillinger.OrgNummer = settings.OrgNummer;
            orderRequest.Instillinger.InstallasjonsGUID = settings.InstallasjonsGUID;
            orderRequest.Instillinger.AvdAdresse1 = settings.AvdAdresse1;
            orderRequest.Instillinger.AvdGateNummer = settings.AvdGateNummer;
            orderRequest.Instillinger.AvdAdresse2 = settings.AvdAdresse2;
            orderRequest.Instillinger.AvdPostnr = settings.AvdPostnr;
            orderRequest.Instillinger.AvdPoststed = settings.AvdPoststed;
            orderRequest.Instillinger.AnsattGUID = settings.AnsattGUID;
            orderRequest.Instillinger.AnsattAvdNavn = employee.AvdelingNavn;
            orderRequest.Instillinger.AnsattEmail = employee.ePostAdresse;
            // LanguageCode follows the thread's current culture. LanguageCode2 follows the
            // application language setting, so the two can describe different cultures.
            orderRequest.Instillinger.LanguageCode = CultureInfo.CurrentCulture.Name;
            orderRequest.Instillinger.LanguageCode2 = currentCulture.TwoLetterISORegionName;

            // The displayed employee name depends on the local VisAnsNr setting, which is passed
            // along with the back-system id and the name.
            orderRequest.Instillinger.AnsattNavn = TextFormatters.EmployeeFormatting(
                   employee.IdBaksystem,
                   employee.Navn,
                   settingsLocalPo.VisAnsNr);
            orderRequest.Instillinger.AnsattTlf = employee.Telefonnummer;

            // The company name is inserted into the localized "purchase order from" format string.
            orderRequest.Labels.PurchaseOrderFrom =
                 string.Format(SharedStrings.Report_PurchaseOrder_PurchaseOrderFrom, settings.FirmaNavn);
            orderRequest.Labels.Department = _terminologyManager.GetDepartmentLabel();
            orderRequest.Labels.CustomerNumber = SharedStrings.CustomerDetails_CustomerNo;
            orderRequest.Labels.OrderedBy = SharedStrings.PurchaseOrder_OrderedBy;
            orderRequest.Labels.PersonInCharge = _terminologyManager.GetOfficialInChargeLabel();
            // Resolves the display name of the order's Saksbehandler through the employee manager.
            orderRequest.Labels.PersonInChargeValue = _employeeManager
                .GetEmployeeName(orderRequest.Order.Saksbehandler);

            orderRequest.Labels.OrderNumber = SharedStrings.Order_Number;
            orderRequest.Labels.OrderNumberValue = orderRequest.Order.UnikID;
            orderRequest.Labels.DeliveryInformation = SharedStrings.PurchaseOrderInfo_DeliveryInformation;
            orderRequest.Labels.Name = SharedStrings.PurchaseOrder_Name;
            orderRequest.Labels.Address = SharedStrings.Report_Address;
            orderRequest.Labels.LabelMarking = SharedStrings.PurchaseOrderInfo_LabelMarking;
            orderRequest.Labels.Project = SharedStrings.PurchaseOrderInfo_Project;
            orderRequest.Labels.DeliveryDate = SharedStrings.PurchaseOrder_DeliveryDate;
            // The delivery date is written with the standard short date pattern "d" of the current
            // culture.
            orderRequest.Labels.DeliveryDateValue = orderRequest.Order.LevDato.ToStringOrEmpty("d");
            orderRequest.Labels.ArticleNumber = SharedStrings.Report_ArticleNumber;
            orderRequest.Labels.Description = SharedStrings.Report_Description;
            orderRequest.Labels.Quantity = SharedStrings.PurchaseOrder_Quantity;
            orderRequest.Labels.Unit = SharedStrings.Report_Unit;

            // Collects the serialized XML as text in memory.
            StringWriter writer = new StringWriter();
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add(ATTRIBUTE_XMLNS_SOAP, URL_ENVELOPE);
            ns.Add(ATTRIBUTE_XMLNS_XSD, URL_XML_SCHEMA);
            ns.Add(ATTRIBUTE_XMLNS_XSI, URL_XML_SCHEMA_INSTANCE);
            XmlSerializer serializer = new XmlSerializer(typeof(SoapWrapper));
            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.Encoding = Encoding.UTF8;
            writerSettings.Indent = true;
            // Disposing the XmlWriter at the end of the using block flushes it, so
            // writer.ToString() afterwards sees the complete document. The processing instruction
            // is written first so that it heads the output, ahead of the serialized envelope.
            using (XmlWriter xmlWriter = XmlWriter.Create(writer, writerSettings))
            {
                xmlWriter.WriteProcessingInstruction(ATTRIBUTE_XML, VERSION);
                serializer.Serialize(xmlWriter, soapWrapper, ns);
            }
            // The work runs synchronously, and the finished XML string is handed back through
            // Task.FromResult.
            return Task.FromResult(new ReportData(writer.ToString()));
        }

        /// <summary>
        /// Returns an empty name because this report has no CSS asset.
        /// </summary>
        public override string GetCssAssetName()
        {
            return string.Empty;
        }

        public override string GetFileNamePrefix()
        {
            return FileNamePrefix;
        }

        public override string GetShortFileNamePrefix()
        {
            return ShortFileNamePrefix;
        }

        public override string GetXsltAssetName()
        {
            return AssetXsltFileName;
        }
    }
}

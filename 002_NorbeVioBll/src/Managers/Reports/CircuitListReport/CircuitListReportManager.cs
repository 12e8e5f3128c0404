/*
 * Builds the XML data for a circuit list report and returns it as ReportData.
 * GenerateReportXmlAsync reads the CircuitListDocument from the parameters. It combines that
 * document with header values from the data provider, a stylesheet, a logo, the available images
 * and localized label texts. The result is a tree of XmlEntry nodes, which CreateXml turns into
 * XML. The private Create*Attributes helpers each turn one part of the model into a key/value
 * dictionary. The string overrides supply the asset and file names that go with this report.
 */
using NorbeVio.Bll.Models.CircuitList;
using NorbeVio.Core.Helpers.Xml;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Resource.LocalizedStrings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NorbeVio.Bll.Managers.Reports.CircuitListReport
{
    /// <summary>
    /// Report manager for circuit lists, closed over CircuitListReportParameter as the input type.
    /// </summary>
    public class CircuitListReportManager : BaseReportManager<CircuitListReportParameter>
    {
        #region fields
        // Constant values
        private const int DefaultCurrentType = 1;
        /// <summary>
        /// Returned by GetFileNamePrefix as the long prefix for file names of this report.
        /// </summary>
        private static readonly string FileNamePrefix = "circuit_list";
        /// <summary>
        /// Short file name prefix, returned by GetShortFileNamePrefix.
        /// </summary>
        private static readonly string ShortFileNamePrefix = "CL";
        /// <summary>
        /// XSLT asset name returned by GetXsltAssetName.
        /// </summary>
        private static readonly string AssetXsltFileName = "circuitlist_report.xslt";
        /// <summary>
        /// CSS asset name returned by GetCssAssetName.
        /// </summary>
        private static readonly string AssetCssFileName = "circuitlist_style.css";
        #endregion

        /// <summary>
        /// Kept here as well as handed to the base constructor, so that GenerateReportXmlAsync can
        /// ask it for the header values.
        /// </summary>
        private readonly Bll.Reporting.IOrderReportDataProvider _dataProvider;

        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="CircuitListReportManager"/> class.
        /// </summary>
        public CircuitListReportManager(
            Interfaces.IOrderManager orderManager,
            Interfaces.ISettingsManager settingsManager,
            IFileRepository fileRepository,
            Bll.Reporting.IOrderReportDataProvider dataProvider)
            : base(orderManager, settingsManager, fileRepository, dataProvider)
        {
            _dataProvider = dataProvider;
        }
        #endregion

        #region XML

        /// <summary>
        /// Every section taken from CircuitListDocument is read without null checks: Installation,
        /// ShortCircuitValues and SiteData must all be set, along with the document itself. Only
        /// CircuitList may be null. The typeId selects both the stylesheet and the set of available
        /// images.
        /// </summary>
        public override async Task<ReportData> GenerateReportXmlAsync(CircuitListReportParameter parameters, int typeId, bool xsltFromFile)
        {
            // Read once and shared by all the Create*Attributes helpers below.
            var circuitListDocumentModel = parameters.CircuitListDocument;

            // Header values come from the data provider rather than the parameter, and feed
            // GetOrderInfoEntryAsync further down.
            var headerValues = GetValuesDictionary(this._dataProvider.GetHeaderValues());

            // stylesheet
            var settingsAttributes = new Dictionary<string, object>();
            // Dictionary.Add throws ArgumentException on a repeated key, so KEY_STYLE and KEY_LOGO
            // must differ.
            settingsAttributes.Add(KEY_STYLE, this.GetStylesheet(typeId));

            // logo
            var logoAttachment = await GetLogoAsync();
            // Only the logo's Name goes into the XML. The attachment object itself is added to
            // reportData.Attachments at the end, so the name in the settings has a matching
            // attachment.
            settingsAttributes.Add(KEY_LOGO, logoAttachment.Name);

            // The settings entry must exist before AddAvailableImages, which receives it along
            // with typeId. The list it returns is copied into ReportData.AvailableImages at the
            // end.
            var settingsEntry = new XmlEntry(TAG_SETTINGS, settingsAttributes);

            // available images
            var availableImages = AddAvailableImages(settingsEntry, typeId);

            // labels
            var languageLabelsEntry = new XmlEntry(TAG_LABELS, CreateLabelAttributes());

            // order information
            var orderInformationEntry = new XmlEntry(TAG_INSTALLATION, new List<XmlEntry>());
            // Each section is created with an empty child list. Its values travel as line
            // attributes, so the section renders as a single element with attributes.
            orderInformationEntry.LineAttributes = CreateInstallationAttributes(circuitListDocumentModel);
            var shortCircuitValues = new XmlEntry(TAG_SHORT_CIRCUIT_VALUES, new List<XmlEntry>());
            // Raw Ik/Ij values are passed as preformatted text. Their type codes go through the
            // zero-to-default mapping.
            shortCircuitValues.LineAttributes = CreateShortCircuitAttributes(circuitListDocumentModel);
            var siteDataEntry = new XmlEntry(TAG_SITE_DATA, new List<XmlEntry>());
            // Site data values are mostly the model's text or *AsText properties, copied without
            // change.
            siteDataEntry.LineAttributes = CreateSiteDataAttributes(circuitListDocumentModel);
            var circuitListEntry = new XmlEntry(TAG_CIRCUIT_LIST, new List<XmlEntry>());
            // The ?. together with == true skips the loop when CircuitList is null, because null
            // == true is false. It also skips it when the list has no circuits. In both cases an
            // empty circuit list element is still added below.
            if (circuitListDocumentModel.CircuitList?.Circuit.Any() == true)
            {
                // Circuits are appended in the model's enumeration order, which becomes the row
                // order the stylesheet receives.
                foreach (var circuit in circuitListDocumentModel.CircuitList.Circuit)
                {
                    // One child entry per circuit, with that circuit's attributes built by
                    // CreateCircuitAttributes.
                    var circuitEntry = new XmlEntry(TAG_CIRCUIT, CreateCircuitAttributes(circuit));
                    circuitListEntry.Subentries.Add(circuitEntry);
                }
            }

            // main document
            var documentEntries = new XmlEntry(TAG_CIRCUITLIST_DOCUMENT, new List<XmlEntry>());

            var rootEntries = new XmlEntry(TAG_DOCUMENT, new List<XmlEntry>());
            // Awaited after the model sections are built. It returns both the header entry and any
            // attachments that entry refers to.
            var headerInfo = await GetOrderInfoEntryAsync(headerValues);

            // The order of these Add calls sets the order of the child elements in the XML:
            // installation, short-circuit values, site data, circuit list.
            documentEntries.Subentries.Add(orderInformationEntry);
            documentEntries.Subentries.Add(shortCircuitValues);
            documentEntries.Subentries.Add(siteDataEntry);
            documentEntries.Subentries.Add(circuitListEntry);

            // The root holds the order header, then labels, settings and finally the circuit list
            // document.
            rootEntries.Subentries.Add(headerInfo.OrderHeaderEntry);
            rootEntries.Subentries.Add(languageLabelsEntry);
            rootEntries.Subentries.Add(settingsEntry);
            rootEntries.Subentries.Add(documentEntries);            

            // Serialization happens only after the whole tree is assembled. Entries added later
            // would not appear in the XML.
            var xml = CreateXml(rootEntries);

            var reportData = new ReportData(xml);
            reportData.AvailableImages.AddRange(availableImages);
            // The logo comes first among the attachments, followed by those the order header
            // needs.
            reportData.Attachments.Add(logoAttachment);
            reportData.Attachments.AddRange(headerInfo.Attachments);
            return reportData;
        }

        /// <summary>
        /// Maps one circuit to its row attributes. Numeric fields such as nominal current, cable
        /// length and earth-leakage drop-out current use their *AsText forms, so the XML holds
        /// already formatted strings.
        /// </summary>
        private IDictionary<String, Object> CreateCircuitAttributes(Circuit circuit)
        {
            var dictionary = new Dictionary<string, object>();
            dictionary.Add(KEY_CIRCUIT_NO, circuit.CircuitNo);
            dictionary.Add(KEY_DESCRIPTION, circuit.Description);
            dictionary.Add(KEY_PROTECTION_TYPE, circuit.ProtectionType);
            dictionary.Add(KEY_PROTECTION_NOMINAL_CURRENT, circuit.ProtectionNominalCurrentAsText);
            dictionary.Add(KEY_PROTECTION_CHARACTERISTIC, circuit.ProtectionCharacteristic);
            dictionary.Add(KEY_CABLE_SIZE, circuit.CableSize);
            dictionary.Add(KEY_CABLE_LENGTH, circuit.CableLengthAsText);
            dictionary.Add(KEY_CABLE_REF_INSTALL_METHOD, circuit.CableRefInst);
            dictionary.Add(KEY_TERMINAL_STRIP, circuit.TerminalStrip);
            dictionary.Add(KEY_EARTHLEAKAGE_DROPOUT_CURRENT, circuit.EarthLeakageBreakerDropOutCurrentAsText);
            return dictionary;
        }

        /// <summary>
        /// Maps SiteData to attributes. Frequency and voltage are stored as separate text values,
        /// while the labels provide one combined voltage/frequency caption.
        /// </summary>
        private IDictionary<String, Object> CreateSiteDataAttributes(CircuitListDocument documentModel)
        {
            var dictionary = new Dictionary<string, object>();
            dictionary.Add(KEY_SYSTEM_FREQUENCY, documentModel.SiteData.SystemFrequencyAsText);
            dictionary.Add(KEY_SYSTEM_VOLTAGE, documentModel.SiteData.SystemVoltageAsText);
            dictionary.Add(KEY_FEED_LINE, documentModel.SiteData.FeedLine);
            dictionary.Add(KEY_FEED_LINE_TYPE, documentModel.SiteData.FeedLineType);
            dictionary.Add(KEY_DISTRIBUTING_SYSTEM, documentModel.SiteData.DistributingSystem);
            dictionary.Add(KEY_PROTECTION_FRONT, documentModel.SiteData.ProtectionFront);
            dictionary.Add(KEY_EARTH_ELECTRODE_TYPE, documentModel.SiteData.EarthElectrodeType);
            dictionary.Add(KEY_CONNECTION_PLACE, documentModel.SiteData.ConnectionPlace);
            return dictionary;
        }

        /// <summary>
        /// Maps ShortCircuitValues. Each of the four type codes is normalized through
        /// GetShortCircuitCurrentParameterTypeValue.
        /// </summary>
        private IDictionary<String, Object> CreateShortCircuitAttributes(CircuitListDocument documentModel)
        {
            var dictionary = new Dictionary<string, object>();
            dictionary.Add(KEY_DISTRIBUTION, documentModel.ShortCircuitValues.Distribution);
            dictionary.Add(KEY_FEED_FROM, documentModel.ShortCircuitValues.FeedFrom);
            dictionary.Add(KEY_IK_MAX, documentModel.ShortCircuitValues.IkMaxAsText);
            dictionary.Add(KEY_IK_MIN, documentModel.ShortCircuitValues.IkMinAsText);
            dictionary.Add(KEY_IJ_MAX, documentModel.ShortCircuitValues.IjMaxAsText);
            dictionary.Add(KEY_IJ_MIN, documentModel.ShortCircuitValues.IjMinAsText);
            dictionary.Add(KEY_IK_MAX_TYPE, GetShortCircuitCurrentParameterTypeValue(documentModel.ShortCircuitValues.IkMaxType));
            dictionary.Add(KEY_IK_MIN_TYPE, GetShortCircuitCurrentParameterTypeValue(documentModel.ShortCircuitValues.IkMinType));
            dictionary.Add(KEY_IJ_MAX_TYPE, GetShortCircuitCurrentParameterTypeValue(documentModel.ShortCircuitValues.IjMaxType));
            dictionary.Add(KEY_IJ_MIN_TYPE, GetShortCircuitCurrentParameterTypeValue(documentModel.ShortCircuitValues.IjMinType));
            return dictionary;
        }

        /// <summary>
        /// Maps 0 to DefaultCurrentType and passes any other value through. For example, 0 becomes
        /// 1, while 3 and -2 stay as they are.
        /// </summary>
        private int GetShortCircuitCurrentParameterTypeValue(int value)
        {
            return value == 0 ? DefaultCurrentType : value;
        }

        /// <summary>
        /// Maps Installation to attributes. The two dates are taken as preformatted text.
        /// </summary>
        private IDictionary<String, Object> CreateInstallationAttributes(CircuitListDocument documentModel)
        {
            var dictionary = new Dictionary<string, object>();
            dictionary.Add(KEY_INSTALLATION_NUMBER, documentModel.Installation.InstallationNo);
            dictionary.Add(KEY_METERNO, documentModel.Installation.MeterNo);
            dictionary.Add(KEY_DATE_NEW_INSTALLATION, documentModel.Installation.DateNewInstallationAsText);
            dictionary.Add(KEY_DATE_LASTCHANGED, documentModel.Installation.DateLastChangedAsText);
            return dictionary;
        }

        /// <summary>
        /// Label texts come from SharedStrings resources and travel inside the XML. Several keys
        /// are shared with the data dictionaries, such as KEY_INSTALLATION_NUMBER, KEY_METERNO,
        /// KEY_DESCRIPTION and KEY_DISTRIBUTION, so a value and its caption can be matched by key.
        /// Every key here must be unique, or Add throws.
        /// </summary>
        private IDictionary<string, object> CreateLabelAttributes()
        {
            var labelAttributes = new Dictionary<string, object>();
            // The report title comes first. The remaining entries are captions for the header, the
            // sections and the circuit table columns.
            labelAttributes.Add(KEY_REPORT_TITLE, SharedStrings.CircuitList_Title);
            labelAttributes.Add(KEY_CUSTOMER_TITLE, SharedStrings.Report_Customer);
            labelAttributes.Add(KEY_FROM, SharedStrings.Common_From);
            labelAttributes.Add(KEY_WORKPLACE, SharedStrings.Report_WorkLocation);
            labelAttributes.Add(KEY_CONTACT, SharedStrings.Report_Contact);
            labelAttributes.Add(KEY_INSTALLATION, SharedStrings.Common_Installation);
            labelAttributes.Add(KEY_INSTALLATION_NUMBER, SharedStrings.Circuitlist_InstallationNo);
            labelAttributes.Add(KEY_INSTALLATION_NOTICE, SharedStrings.CircuitListReport_InstallationNotice);
            labelAttributes.Add(KEY_METERNO, SharedStrings.Circuitlist_MeterNo);
            labelAttributes.Add(KEY_DATE_NEW_INSTALLATION, SharedStrings.Circuitlist_NewInstallation);
            labelAttributes.Add(KEY_DATE_LASTCHANGED, SharedStrings.Circuitlist_LastModified);
            labelAttributes.Add(KEY_SHORT_CIRCUIT_VALUES, SharedStrings.CircuitListReport_ShortCircuitValues);
            labelAttributes.Add(KEY_SITE_DATA, SharedStrings.CircuitListReport_SiteData);
            labelAttributes.Add(KEY_DESCRIPTION, SharedStrings.Report_Description);
            labelAttributes.Add(KEY_DISTRIBUTION, SharedStrings.CircuitlistDistribution_Title);
            labelAttributes.Add(KEY_FEED_FROM, SharedStrings.Circuitlist_FeedFrom);
            // Ik/Ij captions match the value keys used in CreateShortCircuitAttributes.
            labelAttributes.Add(KEY_IK_MAX, SharedStrings.Circuitlist_Ikmax);
            labelAttributes.Add(KEY_IK_MIN, SharedStrings.Circuitlist_Ikmin);
            labelAttributes.Add(KEY_IJ_MAX, SharedStrings.Circuitlist_Ijmax);
            labelAttributes.Add(KEY_IJ_MIN, SharedStrings.Circuitlist_Ijmin);
            // Captions for the measured, specified and calculated kinds that go with the
            // short-circuit type codes.
            labelAttributes.Add(KEY_MEASURED, SharedStrings.Circuitlist_Measured);
            labelAttributes.Add(KEY_SPECIFIED, SharedStrings.Circuitlist_Specified);
            labelAttributes.Add(KEY_CALCULATED, SharedStrings.Circuitlist_Calculated);
            labelAttributes.Add(KEY_SYSTEM_VOLTAGE_FREQUENCY, SharedStrings.CircuitListReport_SystemVoltagePerFrequency);
            labelAttributes.Add(KEY_FEEDER_CABLE, SharedStrings.Circuitlist_FeederCable);
            labelAttributes.Add(KEY_DISTRIBUTING_SYSTEM, SharedStrings.Circuitlist_DistributingSystem);
            labelAttributes.Add(KEY_FRONT_PROTECTION, SharedStrings.Circuitlist_FrontProtection);
            labelAttributes.Add(KEY_EARTH_ELECTRODE_TYPE, SharedStrings.Circuitlist_EarthElectrodeType);
            labelAttributes.Add(KEY_CONNECTION_PLACE, SharedStrings.Circuitlist_ConnectionPlace);
            // From here on, the entries are captions for the circuit table columns.
            labelAttributes.Add(KEY_CIRCUIT_NO, SharedStrings.Circuitlist_CircuitNo);
            labelAttributes.Add(KEY_PROTECTION, SharedStrings.Circuitlist_Protection);
            labelAttributes.Add(KEY_TYPE, SharedStrings.Report_Type);
            labelAttributes.Add(KEY_CABLE, SharedStrings.Circuitlist_Cable);
            labelAttributes.Add(KEY_IN_A, SharedStrings.Circuitlist_InA);
            labelAttributes.Add(KEY_CHARACTERISTIC, SharedStrings.Circuitlist_Characteristic);
            labelAttributes.Add(KEY_SIZE, SharedStrings.Circuitlist_Size);
            labelAttributes.Add(KEY_LENGTH, SharedStrings.CircuitlistReport_Length);
            labelAttributes.Add(KEY_REF_INSTALL_METOD, SharedStrings.CircuitlistReport_InstallMethod);
            labelAttributes.Add(KEY_TERMINAL_STRIP_NUMBER, SharedStrings.CircuitlistReport_TerminalStripNumber);
            labelAttributes.Add(KEY_BREAKER, SharedStrings.CircuitListReport_Breaker);
            labelAttributes.Add(KEY_KA, SharedStrings.CircuitListReport_Ka);
            return labelAttributes;
        }

        #endregion

        #region strings

        /// <summary>
        /// Supplies the CSS asset name for this report type.
        /// </summary>
        public override String GetCssAssetName()
        {
            return AssetCssFileName;
        }

        /// <summary>
        /// Supplies the long file name prefix.
        /// </summary>
        public override String GetFileNamePrefix()
        {
            return FileNamePrefix;
        }

        /// <summary>
        /// Supplies the short file name prefix.
        /// </summary>
        public override String GetShortFileNamePrefix()
        {
            return ShortFileNamePrefix;
        }

        /// <summary>
        /// Supplies the XSLT asset name paired with the XML built above.
        /// </summary>
        public override String GetXsltAssetName()
        {
            return AssetXsltFileName;
        }
        #endregion
    }
}

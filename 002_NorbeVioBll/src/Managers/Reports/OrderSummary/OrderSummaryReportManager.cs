/*
 * Builds the XML data and attachments for an order summary report. The header values from the data
 * provider are read once and feed both the section queries and the display flags. The sections,
 * labels, settings and, for a custom XSLT, the order's checklists are then gathered under one
 * document entry and serialized. Each checklist is rendered through its own
 * ChecklistReportManager, and its signatures and pictures are added to the header's attachment
 * list. The overrides at the end supply the asset and file-name constants.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Reporting;
using NorbeVio.Core;
using NorbeVio.Core.Helpers.Xml;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorbeVio.Bll.Managers.Reports.OrderSummary
{
    public class OrderSummaryReportManager : BaseReportManager<OrderSummaryReportParameters>
    {
        private static readonly string FileNamePrefix = "order_summary";
        private static readonly string ShortFileNamePrefix = "OS";
        private static readonly string AssetXsltFileName = "order_summary_report.xslt";
        private static readonly string AssetCssFileName = "order_summary_style.css";

        private readonly IOrderReportDataProvider _dataProvider;
        private readonly IReportChecklistRepository _checklistRepository;

        private readonly IChecklistManager _checklistManager;

        public OrderSummaryReportManager(IOrderManager orderManager, ISettingsManager settingsManager, IFileRepository fileRepository, 
            IChecklistManager checklistManager, IReportChecklistRepository checklistRepository, IOrderReportDataProvider dataProvider)
            : base(orderManager, settingsManager, fileRepository, dataProvider)
        {
            _dataProvider = dataProvider;
            _checklistRepository = checklistRepository;
            _checklistManager = checklistManager;
        }


        /// <summary>
        /// Indexing and casting the header dictionary directly means a missing key or a differently
        /// typed value throws instead of falling back to a default. So the header values must
        /// supply every key read here, with these exact types.
        /// </summary>
        public override async Task<ReportData> GenerateReportXmlAsync(OrderSummaryReportParameters parameters, int typeId, bool customXslt)
        {
            Dictionary<string, object> orderInfo = GetValuesDictionary(_dataProvider.GetHeaderValues());
            double defaultVatRate = (double) orderInfo[KEY_DEFAULT_VAT_RATE];
            string displayOrderNumber = (string) orderInfo[KEY_DISPLAY_ORDER_NUMBER];
            int hidePrices = (int) orderInfo[KEY_HIDE_PRICES];
            int handymanNo = (int) orderInfo[KEY_HANDYMAN_NO];
            int freeOrder = (int) orderInfo[KEY_FREE_ORDER];
            bool hideDescriptionDate = VALUE_TRUE.Equals(orderInfo[KEY_HIDE_DESCRIPTION_DATE]);


            XmlEntry descriptionsEntry = GetDescriptionsEntry(parameters.OrderId, orderInfo);

            HoursAndCostsInfo hoursAndCostsInfo = GetHoursAndCosts(parameters.OrderId, orderInfo);

            XmlEntry materialsEntry = GetMaterialsEntry(parameters.OrderId, orderInfo);

            OrderContactsInfo orderContactsInfo = GetOrderContacts(parameters.OrderId, orderInfo);

            XmlEntry orderInstallationsEntry = GetOrderInstallationsEntry();

            XmlEntry labelsEntry = new XmlEntry(TAG_LABELS, GetLabelsAttributes(displayOrderNumber));

            SettingsLocal settingsLocal = _settingsManager.GetSettingsLocal();

            IDictionary<string, object> settingsAttributes = new Dictionary<string, object>();
            // Dictionary.Add throws on a duplicate key, so each KEY_ constant added below must be
            // distinct.
            settingsAttributes.Add(KEY_STYLE, GetStylesheet(typeId));
            // The logo's Name is written into the settings, and the same attachment object is
            // added to the report data further down. That way the name in the XML matches a file
            // that is shipped with it.
            ReportAttachment logoAttachment = await GetLogoAsync();
            settingsAttributes.Add(KEY_LOGO, logoAttachment.Name);
            Settings settings = _settingsManager.GetSettings();
            // Prices are shown only when the local setting is on and the order's hide flag equals
            // IntValueFalse. For example, with the setting on but hidePrices set to any other
            // value, the result is VALUE_FALSE.
            string showPrices = settingsLocal.OrderSummaryFieldMaterialPrice && hidePrices == IntValueFalse ? VALUE_TRUE : VALUE_FALSE;
            settingsAttributes.Add(KEY_SHOW_PRICES, showPrices);
            // The flags are emitted in different forms: 1/0 integers, VALUE_TRUE/VALUE_FALSE,
            // literal strings and raw bools. The XML receives exactly these forms, so changing one
            // changes that attribute's text.
            settingsAttributes.Add(KEY_SHOW_SUPPLIERS, settingsLocal.OrderSummaryFieldWholesaler ? 1 : 0);
            settingsAttributes.Add(KEY_SHOW_DATES, settingsLocal.OrderSummaryFieldDate ? 1 : 0);
            settingsAttributes.Add(KEY_SHOW_ITEM_NUMBER, settingsLocal.OrderSummaryFieldArticleNumber ? 1 : 0);
            settingsAttributes.Add(KEY_SHOW_START_FINISH, settingsLocal.OrderSummaryFieldStartFinishDate ? 1 : 0);
            // Participants need all three conditions. For example, with the setting on and a free
            // order but handymanNo 0, the result is VALUE_FALSE.
            settingsAttributes.Add(KEY_SHOW_PARTICIPANTS, (settingsLocal.OrderSummaryFieldParticipants && handymanNo > 0 && freeOrder == IntValueFalse) ? VALUE_TRUE : VALUE_FALSE);
            settingsAttributes.Add(KEY_SHOW_TOTALS, settingsLocal.OrderSummaryFieldTotal ? 1 : 0);
            settingsAttributes.Add(KEY_SHOW_MERGEITEMS, settingsLocal.OrderSummaryFieldMergeMatchingElements ? "true" : "false");
            settingsAttributes.Add(KEY_SHOW_SALARY_CODE, settingsLocal.VisLonnNr);
            settingsAttributes.Add(KEY_SHOW_EMPLOYEE_NO, settingsLocal.VisAnsNr);
            settingsAttributes.Add(KEY_HIDE_DESCRIPTION_DATE, hideDescriptionDate);
            settingsAttributes.Add(KEY_DEFAULT_VAT_RATE, defaultVatRate);
            settingsAttributes.Add(KEY_SHOW_HEADER, parameters.ShowHeader);
            settingsAttributes.Add(KEY_SHOW_RATE, hoursAndCostsInfo.ShowRate);
            settingsAttributes.Add(KEY_HOURS_MINUTE_INPUT, settings.HoursMinutesInput);
            settingsAttributes.Add(KEY_DECIMAL_SEPARATOR, NorbeVio.Core.Helpers.NumberHelper.GetDecimalSeparator());
            settingsAttributes.Add(KEY_SHOW_EQUIPMENT_NUMBER, settings.DisplayEquipmentNumber);
            settingsAttributes.Add(KEY_SHOW_CONTACT_ROLE, orderContactsInfo.ShowContactRole);
            settingsAttributes.Add(KEY_SHOW_CONTACT_TELEPHONE, orderContactsInfo.ShowContactTelephone);
            settingsAttributes.Add(KEY_SHOW_CONTACT_MOBILE, orderContactsInfo.ShowContactMobile);
            settingsAttributes.Add(KEY_SHOW_CONTACT_EMAIL, orderContactsInfo.ShowContactEmail);
            XmlEntry settingsEntry = new XmlEntry(TAG_SETTINGS, settingsAttributes);

            // add all the available images in the settings entry, to be included in the
            // transformation process
            List<ReportFileInfo> availableImages = AddAvailableImages(settingsEntry, typeId);

            // The order in which subentries are added below is the order of the child elements in
            // the produced XML.
            XmlEntry documentEntry = new XmlEntry(TAG_DOCUMENT, new List<XmlEntry>());
            // Besides the header entry, headerInfo carries an attachment list that the checklist
            // loop extends and that is finally copied into the report data.
            HeaderInfo headerInfo = await GetOrderInfoEntryAsync(orderInfo);
            documentEntry.Subentries.Add(headerInfo.OrderHeaderEntry);
            documentEntry.Subentries.Add(descriptionsEntry);
            documentEntry.Subentries.Add(hoursAndCostsInfo.HoursAndCostsEntry);
            documentEntry.Subentries.Add(materialsEntry);
            documentEntry.Subentries.Add(orderContactsInfo.OrderContactsEntry);
            documentEntry.Subentries.Add(orderInstallationsEntry);
            documentEntry.Subentries.Add(labelsEntry);
            documentEntry.Subentries.Add(settingsEntry);
            if (customXslt) {
                // handle checklists
                bool firstChecklist = true;
                XmlEntry checklistListEntry = new XmlEntry(TAG_CHECKLIST_LIST);
                checklistListEntry.Subentries = new List<XmlEntry>();
                var checklists = _checklistManager.GetAllChecklistsForOrder(parameters.OrderId);
                foreach (VChecklistList checklist in checklists)
                {
                    // Each checklist gets its own data provider and manager, scoped to this order
                    // and that checklist's ID_SluttKontrollReg.
                    IChecklistReportDataProvider checklistDataProvider = new LocalChecklistReportDataProvider(null, null, null, parameters.OrderId, _checklistRepository, checklist.ID_SluttKontrollReg);
                    var checklistManager =
                        new ChecklistReport.ChecklistReportManager(_orderManager, _settingsManager, _fileRepository, checklistDataProvider);
                    var checklistEntry = await checklistManager.GetChecklistEntry(true);
                    // Signatures are optional, so only the ones that are present become
                    // attachments.
                    if (checklistEntry._userSignature != null)
                    {
                        headerInfo.Attachments.Add(checklistEntry._userSignature);
                    }
                    if (checklistEntry._customerSignature != null)
                    {
                        headerInfo.Attachments.Add(checklistEntry._customerSignature);
                    }

                    if (firstChecklist)
                    {
                        // The checklist settings entry goes directly under the document, after the
                        // general settings and before the checklist list. Its form depends on the
                        // first checklist's FR_SluttKontrollType.
                        var checklistSettingsEntry = await checklistManager.GetChecklistSettingsEntry(TAG_SETTINGS_CHECKLIST, parameters.OrderId, false, checklistEntry, orderContactsInfo, checklist.FR_SluttKontrollType, false, true);
                        documentEntry.Subentries.Add(checklistSettingsEntry._xmlEntry);
                        firstChecklist = false;
                    }

                    checklistListEntry.Subentries.Add(checklistEntry._xmlEntry);
                    headerInfo.Attachments.AddRange(checklistEntry._pictures);
                }
                // The list entry is added even when the order has no checklists, in which case it
                // has no subentries.
                documentEntry.Subentries.Add(checklistListEntry);
            }

            // CreateXml serializes the whole document tree, so all entries must be attached before
            // this point.
            var reportData = new ReportData(CreateXml(documentEntry));
            reportData.AvailableImages.AddRange(availableImages);
            reportData.Attachments.Add(logoAttachment);
            // add all attachments of signatures, logos, etc... to the report data
            reportData.Attachments.AddRange(headerInfo.Attachments);


            return reportData;
        }

        /// <summary>
        /// These overrides return the fixed asset and prefix names for this report type.
        /// </summary>
        public override string GetCssAssetName()
        {
            return AssetCssFileName;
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

/*
 * Builds one XML report covering every order header row the repository returns. The header rows
 * give the order ids, and eight further repository calls then fetch each kind of detail row for
 * all those ids at once. The loop filters those rows per order and builds the order's sections
 * under a shared orders element. A labels element and a settings element follow the orders
 * element. The XML, the logo, the attachments of every order's documents and the first order's
 * header attachments are packed into a ReportData. The overrides at the end give the base class
 * this report's asset names and file name prefixes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Reporting;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Helpers.Xml;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Bll.Converters;

namespace NorbeVio.Bll.Managers.Reports.MultipleDevicesReport
{
    public class MultipleDevicesReportManager : BaseReportManager<MultipleDevicesReportParameters>
    {
        /// <summary>
        /// These four strings are returned unchanged by the four overrides at the end of the class.
        /// </summary>
        private static readonly string FileNamePrefix = "multiple_devices";
        private static readonly string ShortFileNamePrefix = "MD";
        private static readonly string AssetXsltFileName = "multiple_devices_report.xslt";
        private static readonly string AssetCssFileName = "multiple_devices_style.css";

        /// <summary>
        /// Raw task status codes read by GetTaskStatus: 0 and 1 get their own text, and any other
        /// value, 2 included, is shown as a discrepancy.
        /// </summary>
        private static readonly int STATUS_NOT_DONE = 0;
        private static readonly int STATUS_DONE = 1;
        private static readonly int STATUS_DISCREPANCY = 2;

        private readonly IReportMultipleDevicesRepository _reportMultipleDevicesRepository;

        public MultipleDevicesReportManager(IOrderManager orderManager, ISettingsManager settingsManager,  IFileRepository fileRepository, IOrderReportDataProvider dataProvider, IReportMultipleDevicesRepository reportMultipleDevicesRepository)
            : base(orderManager, settingsManager, fileRepository, dataProvider)
        {
            _reportMultipleDevicesRepository = reportMultipleDevicesRepository;
        }

        /// <summary>
        /// Only the repository calls are synchronous; the header, attachment and logo steps are
        /// awaited. typeId picks the stylesheet and the available images.
        /// </summary>
        public override async Task<ReportData> GenerateReportXmlAsync(MultipleDevicesReportParameters parameters, int typeId, bool xsltFromFile)
        {
            // The header rows decide which orders appear. With no rows, every detail query gets an
            // empty id array, the loop is skipped, an empty orders element is written and email is
            // turned off.
            List<VReportOrderSummary> ordersInfo = _reportMultipleDevicesRepository.GetHeaderValues();

            // HandymanNo serves as the order id for every later lookup. A duplicated HandymanNo
            // gives a repeated order element, built from the first matching header row and the
            // same detail rows.
            int[] ordersIds = ordersInfo.Select(o => o.HandymanNo).ToArray();

            // Each kind of detail row is fetched once for all ids and then filtered in memory per
            // order. The field used to filter differs by row type: OrderNumber, HandymanNo,
            // FrOrdre, OrderId or OrderContactOrderId.
            List<VReportDescription> descriptions = _reportMultipleDevicesRepository.GetDescriptionValues(ordersIds);
            List<VReportHoursAndCosts> hoursAndCosts = _reportMultipleDevicesRepository.GetHoursAndCostsValues(ordersIds);
            List<VReportMaterial> materials = _reportMultipleDevicesRepository.GetMaterialsValues(ordersIds);
            List<VReportChecklist> checklists = _reportMultipleDevicesRepository.GetChecklistValues(ordersIds);
            List<VReportEquipment> serviceTasks = _reportMultipleDevicesRepository.GetServiceTasksValues(ordersIds);
            List<VReportPicture> documents = _reportMultipleDevicesRepository.GetDocumentListValues(ordersIds);
            List<VReportInstallation> orderInstallations = _reportMultipleDevicesRepository.GetOrderInstallationsValues(ordersIds);
            List<VReportOrderContact> orderContacts = _reportMultipleDevicesRepository.GetOrderContactsValues(ordersIds);

            var ordersEntry = new XmlEntry(TAG_ORDERS, new List<XmlEntry>());

            // Stays null until the first order's header has been built, so only that order's
            // header attachments reach the report.
            List<ReportAttachment> headerAttachments = null;
            // Its return value is discarded; only the settings from GetSettings are read below,
            // for HoursMinutesInput.
            _settingsManager.GetSettingsLocal();
            var settings = _settingsManager.GetSettings();
            var availableImages = new List<ReportFileInfo>();
            // Gathers the document attachments of all orders for the final ReportData.
            var pictureAttachments = new List<ReportAttachment>();
            foreach (int orderId in ordersIds)
            {
                // FirstOrDefault always finds a row here, because every id was taken from
                // ordersInfo.
                var orderInfo = GetValuesDictionary(ordersInfo.FirstOrDefault(o => o.HandymanNo == orderId));

                // Unboxing needs the exact stored type. A value boxed as another numeric type
                // throws InvalidCastException, and a null value throws NullReferenceException.
                var defaultRate = (double)orderInfo[KEY_DEFAULT_VAT_RATE];
                string displayNo = (string)orderInfo[KEY_DISPLAY_ORDER_NUMBER];
                bool hidePrices = (int)orderInfo[KEY_HIDE_PRICES] > 0;
                int handymanNo = (int)orderInfo[KEY_HANDYMAN_NO];
                bool isFreeOrder = (int)orderInfo[KEY_FREE_ORDER] > 0;

                // The value is compared through VALUE_TRUE.Equals, so a null or differently typed
                // value gives false rather than throwing.
                bool hideDescDates = VALUE_TRUE.Equals(orderInfo[KEY_HIDE_DESCRIPTION_DATE]);

                XmlEntry descriptionsEntry = GetDescriptionsEntry(descriptions.Where(d => d.OrderNumber == orderId).Select(v => GetValuesDictionary(v)).ToList(), 
                    orderInfo);

                HoursAndCostsInfo hoursAndCostsInfo = GetHoursAndCosts(hoursAndCosts.Where(h => h.OrderNumber == orderId).Select(v => GetValuesDictionary(v)).ToList(), 
                    orderInfo);

                XmlEntry materialsEntry = GetMaterialsEntry(materials.Where(m => m.OrderNumber == orderId).Select(v => GetValuesDictionary(v)).ToList(),
                    orderInfo);

                var checklistsEntry = new XmlEntry(TAG_ORDER_CHECKLISTS, new List<XmlEntry>());

                // Each checklist row is reshaped before it becomes an element. Both signature
                // dates go back as general date-time text, both signature images leave the
                // attributes, and KEY_SIGNED records whether the customer signed.
                foreach (var check in checklists.Where(c => c.HandymanNo == orderId).Select(v => GetValuesDictionary(v)).ToList())
                {
                    // The raw DateTime comes out through RemoveValue and goes back under the same
                    // key as "g" text, because Add throws on a key that is already present. A null
                    // date throws on unboxing.
                    check.Add(KEY_CUSTOMER_SIGNATURE_DATE2, ((DateTime)RemoveValue(check, KEY_CUSTOMER_SIGNATURE_DATE2)).ToStringOrEmpty("g"));
                    check.Add(KEY_USER_SIGNATURE_DATE2, ((DateTime)RemoveValue(check, KEY_USER_SIGNATURE_DATE2)).ToStringOrEmpty("g"));

                    var customerSignature = (byte[])RemoveValue(check, KEY_CUSTOMER_SIGNATURE);
                    RemoveValue(check, KEY_USER_SIGNATURE);

                    // Example: a null or zero-length customer signature gives false, and any
                    // non-empty byte array gives true; the user signature plays no part.
                    check.Add(KEY_SIGNED, customerSignature != null && customerSignature.Length > 0);

                    var checkListEntry = new XmlEntry(TAG_CHECKLIST, check, new List<XmlEntry>());

                    checklistsEntry.Subentries.Add(checkListEntry);
                }

                // Groups this order's tasks by ServiceFormName. The first task of a form creates
                // its TAG_SERVICE_TASKS list, and later tasks of that form are appended to it. A
                // null form name throws in ContainsKey.
                var serviceTasksDictionary = new Dictionary<string, XmlEntry>();

                foreach (var serviceTask in serviceTasks.Where(t => t.FrOrdre == orderId))
                {
                    var taskDictionary = GetValuesDictionary(serviceTask);

                    // The numeric status is replaced by its localized text; for example, 1 becomes
                    // Report_StatusDone.
                    taskDictionary.Add(KEY_TASK_STATUS, GetTaskStatus((int)RemoveValue(taskDictionary, KEY_TASK_STATUS)));

                    var serviceTaskEntry = new XmlEntry(TAG_SERVICE_TASK, taskDictionary, new List<XmlEntry>());

                    if (serviceTasksDictionary.ContainsKey(serviceTask.ServiceFormName))
                    {
                        serviceTasksDictionary[serviceTask.ServiceFormName].Subentries.Add(serviceTaskEntry);
                    }
                    else
                    {
                        var serviceTasksEntry = new XmlEntry(TAG_SERVICE_TASKS, new List<XmlEntry>());
                        serviceTasksEntry.Subentries.Add(serviceTaskEntry);
                        serviceTasksDictionary.Add(serviceTask.ServiceFormName, serviceTasksEntry);
                    }
                }

                var serviceFormsEntry = new XmlEntry(TAG_SERVICE_FROMS, new List<XmlEntry>());

                // Each group becomes a TAG_SERVICE_FORM element that carries the form name and
                // holds the task list as its only child.
                foreach (var serviceTask in serviceTasksDictionary)
                {
                    var header = new Dictionary<string, object>();

                    header.Add(KEY_SERVICE_FORM_NAME, serviceTask.Key);

                    XmlEntry serviceFormEntry = new XmlEntry(TAG_SERVICE_FORM, header, new List<XmlEntry>());
                    serviceFormEntry.Subentries.Add(serviceTask.Value);

                    serviceFormsEntry.Subentries.Add(serviceFormEntry);
                }

                var documentsList = documents.Where(d => d.OrderId == orderId).Select(v => GetValuesDictionary(v)).ToList();
                var pictures = new List<ReportAttachment>();


                var documentListEntry = new XmlEntry(TAG_DOCUMENT_LIST, new List<XmlEntry>());

                // Dates become text, and the binary content leaves the attributes and is turned
                // into an attachment. The attachment's name is stored on the item so the element
                // can refer to it. An item whose attachment comes back null is still listed, only
                // without KEY_PICTURE_NAME.
                foreach (var documentItem in documentsList)
                {
                    documentItem.Add(KEY_DOC_DATE, ((DateTime)RemoveValue(documentItem, KEY_DOC_DATE)).ToStringOrEmpty("g"));
                    documentItem.Add(KEY_LAST_WRITE_TIME, ((DateTime)RemoveValue(documentItem, KEY_LAST_WRITE_TIME)).ToStringOrEmpty("g"));

                    var attach = await CreateFileAttachment((byte[])RemoveValue(documentItem, KEY_CONTENT), GetFileName((string)documentItem[KEY_NAME], (string)documentItem[KEY_FILE_PATH]));

                    if (attach != null)
                    {
                        pictures.Add(attach);
                        // pictureAttachments spans all orders and is added to
                        // ReportData.Attachments at the end.
                        pictureAttachments.Add(attach);

                        documentItem.Add(KEY_PICTURE_NAME, attach.Name);
                    }

                    var documentEntry = new XmlEntry(TAG_DOCUMENT_ITEM, documentItem);
                    documentListEntry.Subentries.Add(documentEntry);
                }

                var orderInstallationsEntry = GetInstallationEntry(orderInstallations.Where(i => i.OrderNumber == orderId).Select(v => GetValuesDictionary(v)).ToList());


                OrderContactsInfo orderContactsInfo = GetContactsInfo(orderContacts.Where(c => c.OrderContactOrderId == orderId).Select(v => GetValuesDictionary(v)).ToList());

                XmlEntry orderEntry = new XmlEntry(TAG_ORDER, new List<XmlEntry>());

                ((MultipleDevicesReportDataProvider)_dataProvider).OrderId = orderId;

                //add header tags
                HeaderInfo headerInfo = await GetOrderInfoEntryAsync(orderInfo);

                // The header was built after this order's id was set on the data provider, which
                // is one shared instance across iterations. Only the first order's header
                // attachments are kept; later orders' header attachments are dropped.
                if (headerAttachments == null)
                {
                    headerAttachments = headerInfo.Attachments;
                }

                // The order element's children are added in a fixed order: header, descriptions,
                // hours and costs, materials, checklists, service forms, documents, installations,
                // contacts.
                orderEntry.Subentries.Add(headerInfo.OrderHeaderEntry);

                orderEntry.Subentries.Add(descriptionsEntry);

                orderEntry.Subentries.Add(hoursAndCostsInfo.HoursAndCostsEntry);

                orderEntry.Subentries.Add(materialsEntry);

                orderEntry.Subentries.Add(checklistsEntry);

                orderEntry.Subentries.Add(serviceFormsEntry);

                orderEntry.Subentries.Add(documentListEntry);

                orderEntry.Subentries.Add(orderInstallationsEntry);

                orderEntry.Subentries.Add(orderContactsInfo.OrderContactsEntry);

                ordersEntry.Subentries.Add(orderEntry);
            }

            //Create the labels entry
            var labelsAttributes = GetLabelsAttributes(string.Empty);
            // The title is set through the indexer, which overwrites any value GetLabelsAttributes
            // already put there. Each Add below throws if its key is already present.
            labelsAttributes[KEY_REPORT_TITLE] = SharedStrings.Report_MultipleDevices;
            labelsAttributes.Add(TAG_NAME_LABEL, SharedStrings.Common_Title_Name);
            labelsAttributes.Add(TAG_FINISHED_LABEL, SharedStrings.Report_Finished);
            labelsAttributes.Add(TAG_SIGNED_LABEL, SharedStrings.Report_Signed);
            labelsAttributes.Add(TAG_YES_LABEL, SharedStrings.Yes);
            labelsAttributes.Add(TAG_NO_LABEL, SharedStrings.No);
            labelsAttributes.Add(KEY_STATUS, SharedStrings.Report_Status);
            labelsAttributes.Add(TAG_DESCRIPTIONS, SharedStrings.DescriptionList_Title);
            labelsAttributes.Add(TAG_HOURS_AND_COSTS, SharedStrings.Common_HoursAndCosts);
            labelsAttributes.Add(TAG_MATERIAL, SharedStrings.Material);
            labelsAttributes.Add(TAG_CHECKLISTS, SharedStrings.ChecklistList_Title);
            labelsAttributes.Add(TAG_SERVICE_FROMS, SharedStrings.Report_ServiceFroms);
            labelsAttributes.Add(TAG_DOCUMENTS, SharedStrings.DocumentsList_Title);
            labelsAttributes.Add(TAG_LAST_MODIFIED_DATE, SharedStrings.Report_LastModifiedDate);

            var labelsEntry = new XmlEntry(TAG_LABELS, labelsAttributes);

            //Create the settings entry
            IDictionary<string, object> settingsAttributes = new Dictionary<string, object>();
            // The stylesheet value depends on typeId.
            settingsAttributes.Add(KEY_STYLE, GetStylesheet(typeId));

            // The logo must not be null, because its Name is read at once. The same attachment
            // becomes the first entry of ReportData.Attachments.
            var logoAttachment = await GetLogoAsync();
            settingsAttributes.Add(KEY_LOGO, logoAttachment.Name);

            settingsAttributes.Add(KEY_HOURS_MINUTE_INPUT, settings.HoursMinutesInput);
            settingsAttributes.Add(KEY_DECIMAL_SEPARATOR, NumberHelper.GetDecimalSeparator());

            var settingsEntry = new XmlEntry(TAG_SETTINGS, settingsAttributes);
            // The images returned for this settings element and typeId travel in
            // ReportData.AvailableImages.
            availableImages.AddRange(AddAvailableImages(settingsEntry, typeId));

            //Create an entry that represents the root node of the Xml document
            var rootEntry = new XmlEntry(TAG_DOCUMENT, new List<XmlEntry>());
            // The root's children are orders, labels and settings, in that order.
            rootEntry.Subentries.Add(ordersEntry);
            rootEntry.Subentries.Add(labelsEntry);
            rootEntry.Subentries.Add(settingsEntry);

            //Create an xml document from the xml entry
            var xmlDocument = CreateXml(rootEntry);
            var reportData = new ReportData(xmlDocument);
            reportData.AvailableImages.AddRange(availableImages);
            reportData.Attachments.Add(logoAttachment);
            // Attachments end up in this order: the logo, then all document attachments, then the
            // first order's header attachments.
            reportData.Attachments.AddRange(pictureAttachments);

            if (headerAttachments != null)
            {
                reportData.Attachments.AddRange(headerAttachments);
            }

            // Email is offered whenever at least one header row was loaded, even if that order has
            // no detail rows.
            reportData.EmailAvailable = ordersInfo.Count > 0;

            return reportData;
        }

        /// <summary>
        /// Maps 0 to not done and 1 to done; anything else, for example 2 or -1, maps to
        /// discrepancy.
        /// </summary>
        private string GetTaskStatus(int status)
        {
            if (STATUS_NOT_DONE == status)
            {
                return SharedStrings.Report_StatusNotDone;
            } 
            else if (STATUS_DONE == status)
            {
                return SharedStrings.Report_StatusDone;
            }
            else
            {
                return SharedStrings.Report_Discrepancy;
            }
        }

        /// <summary>
        /// Each of these four overrides returns one of the fixed strings declared at the top of the
        /// class.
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

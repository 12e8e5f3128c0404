/*
 * Builds the XML data and attachments for a checklist report, which is later rendered with the
 * checklist XSLT and CSS assets. GenerateReportXmlAsync reads the order header, then calls
 * GetChecklistEntry and GetChecklistSettingsEntry and assembles their entries under one document
 * entry. GetChecklistEntry turns provider values into dictionaries, drops hidden items through
 * NeedRemove and adds display strings through AddFormattedItems, GetState and GetDataTypeInfo. The
 * two entry builders pass results through small return classes, so the settings step can reuse the
 * checklist dictionary, the table width and the raw checklist values. Attachments collected along
 * the way (logo, signatures, document pictures, order header files) travel with the XML in the
 * returned ReportData.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Reporting;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Helpers.Xml;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Parser;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Managers.Reports.ChecklistReport
{
	/// <summary>
	/// Manage Checklist report.
	/// </summary>
	public class ChecklistReportManager : BaseReportManager<ChecklistReportParameters>
	{
		/// <summary>
		/// Values handed back by the overrides near the end of the class, naming the report files
		/// and the stylesheet assets.
		/// </summary>
		private static readonly string FileNamePrefix = "checklist";
		private static readonly string ShortFileNamePrefix = "CH";
		private static readonly string AssetXsltFileName = "checklist_report.xslt";
		private static readonly string AssetCssFileName = "checklist_style.css";

		/// <summary>
		/// Raw item state codes as stored in the item's state string; the same code means different
		/// things per item type, so "2" is done for a switch, discrepancy for OK/discrepancy radios
		/// and no for yes/no radios.
		/// </summary>
		private static readonly string STATE_DONE = "2";
		private static readonly string STATE_OK = "1";
		private static readonly string STATE_DISCREPANCY = "2";
		private static readonly string STATE_YES = "1";
		private static readonly string STATE_NO = "2";
		private static readonly string STATE_NOT_CARRIED_OUT = "0";
		private static readonly string STATE_NOT_RELEVANT = "3";
		
		/// <summary>
		/// Standard .NET formats in the current culture: "d" gives the short date only, "g" gives
		/// the short date plus the short time.
		/// </summary>
		private const string OnlyDateFormat = "d";
		private const string DateWithTimeFormat = "g";
		
		private readonly IChecklistReportDataProvider _dataProvider;

		/// <summary>
		/// The same provider is passed to the base class and kept here under its checklist-specific
		/// interface, for the checklist, item and document queries.
		/// </summary>
		public ChecklistReportManager(IOrderManager orderManager,
			ISettingsManager settingsManager,
			IFileRepository fileRepository,
			IChecklistReportDataProvider dataProvider) : base(orderManager,
			settingsManager,
			fileRepository,
			dataProvider)
		{
			_dataProvider = dataProvider;
		}

		/// <summary>
		/// Returns the checklist entry with its item list and document list as sub-entries. When
		/// addChecklistSettingsData is false, the table width and signatures are left for
		/// GetChecklistSettingsEntry, which reads them from the returned dictionary.
		/// </summary>
		public async Task<GetChecklistEntryReturnValue> GetChecklistEntry(bool addChecklistSettingsData)
		{
			// Each document becomes a document item; its raw content is taken out of the
			// dictionary so the bytes are written as an attachment and not as an XML attribute.
			var checklistItemDictionaries = _dataProvider.GetDocumentListValues().Select(v => GetValuesDictionary(v)).ToList();
			var pictures = new List<ReportAttachment>();
			var documentListEntry = new XmlEntry(TAG_DOCUMENT_LIST, new List<XmlEntry>());
			foreach (var documentItem in checklistItemDictionaries)
			{
				var attachment = await CreateFileAttachment(RemoveValue(documentItem, KEY_CONTENT) as byte[], GetFileName(documentItem[KEY_NAME] as string, documentItem[KEY_FILE_PATH] as string));
				if (attachment != null)
				{
					pictures.Add(attachment);
					// The picture name is only set when an attachment was created, so a document
					// without content gets no picture reference.
					documentItem.Add(KEY_PICTURE_NAME, attachment.Name);
				}
				var documentItemEntry = new XmlEntry(TAG_DOCUMENT_ITEM, documentItem);
				documentListEntry.Subentries.Add(documentItemEntry);
			}

			List<Dictionary<string, object>> checklistItems = null;

			checklistItems = _dataProvider.GetChecklistItemsValues().Select(v => GetValuesDictionary(v)).ToList();

			var checklistValues = _dataProvider.GetChecklistValues();
			var checklist = GetValuesDictionary(checklistValues);
			// The signature dates are removed and re-added as formatted strings; calling Add on a
			// key that is still present would throw.
			checklist.Add(KEY_CUSTOMER_SIGNATURE_DATE2, ((System.DateTime) RemoveValue(checklist, KEY_CUSTOMER_SIGNATURE_DATE2)).ToStringOrEmpty(DateWithTimeFormat));
			checklist.Add(KEY_USER_SIGNATURE_DATE2, ((System.DateTime) RemoveValue(checklist, KEY_USER_SIGNATURE_DATE2)).ToStringOrEmpty(DateWithTimeFormat));
			// RemoveAll calls NeedRemove on the items in list order, so the flag set by a level-0
			// item decides the fate of the sub-items that follow it. It starts false, so sub-items
			// before the first level-0 item are removed.
			var subitemsActivated = false;
			checklistItems.RemoveAll(
				item => NeedRemove(item, ref subitemsActivated)
			);
			// Runs after filtering, so only items that stay in the report are formatted and
			// counted for the width.
			int width = AddFormattedItems(checklistItems);
			var checklistItemListEntry = new XmlEntry(TAG_CHECKLIST_ITEM_LIST, new List<XmlEntry>());
			foreach (var item in checklistItems)
			{
				var checklistItemEntry = new XmlEntry(TAG_CHECKLIST_ITEM, item);
				checklistItemListEntry.Subentries.Add(checklistItemEntry);
			}

            ReportAttachment customerSignature = null;
            ReportAttachment userSignature = null;

            // Only in this branch are the signature bytes taken out of the dictionary; otherwise
            // they stay for GetChecklistSettingsEntry.
            if (addChecklistSettingsData == true)
			{
				checklist.Add(KEY_TABLE_WIDTH, width);
				// Signature files are named from the checklist id plus a fixed suffix; the name
				// attribute is empty when no attachment was made.
				customerSignature = await CreateFileAttachment(RemoveValue(checklist, KEY_CUSTOMER_SIGNATURE) as byte[], checklistValues.HSChecklistID + "_" + FILE_CHECKLIST_CUSTOMER_SIGNATURE);
				checklist.Add(KEY_CUSTOMER_SIGNATURE_NAME, customerSignature?.Name ?? string.Empty);
				userSignature = await CreateFileAttachment(RemoveValue(checklist, KEY_USER_SIGNATURE) as byte[], checklistValues.HSChecklistID + "_" + FILE_CHECKLIST_USER_SIGNATURE);
				checklist.Add(KEY_USER_SIGNATURE_NAME, userSignature?.Name ?? string.Empty);
			}

			var checklistEntry = new XmlEntry(TAG_CHECKLIST, checklist, new List<XmlEntry>());

			checklistEntry.Subentries.Add(checklistItemListEntry);
			checklistEntry.Subentries.Add(documentListEntry);

			var returnValues = new GetChecklistEntryReturnValue
			{
				_xmlEntry = checklistEntry,
				_checklistDictionary = checklist,
				_checklistValues = checklistValues,
				_width = width,
				_pictures = pictures,
				_customerSignature = customerSignature,
				_userSignature = userSignature
			};

			return returnValues;
		}

		/// <summary>
		/// Carries the results of GetChecklistEntry so later steps can reuse the dictionary, raw
		/// values, width and attachments without querying the provider again.
		/// </summary>
		public class GetChecklistEntryReturnValue
		{
			public XmlEntry _xmlEntry;
			public Dictionary<string, object> _checklistDictionary;
			public VReportChecklist _checklistValues;
			public int _width;
			public List<ReportAttachment> _pictures;
			public ReportAttachment _customerSignature;
			public ReportAttachment _userSignature;
		}

		/// <summary>
		/// Builds the settings entry of labels, display flags, the stylesheet and, when
		/// addChecklistSpecificData is true, the logo, table width and signature names.
		/// </summary>
		public async Task<GetChecklistSettingsEntryReturnValue> GetChecklistSettingsEntry(
			string tagName,
			int orderId,
			bool isHistoryReport,
			GetChecklistEntryReturnValue getChecklistEntryReturnValue,
			OrderContactsInfo orderContactsInfo,
			int typeId,
			bool addChecklistSpecificData,
			bool showHeader)
		{
			IDictionary<string, object> settingsAttributes = new Dictionary<string, object>();
			ReportAttachment logoAttachment = null;
			if (addChecklistSpecificData == true)
			{
				// The logo name is read straight away, so this step expects GetLogoAsync to return
				// an attachment.
				logoAttachment = await GetLogoAsync();
				settingsAttributes.Add(KEY_LOGO, logoAttachment.Name);
			}
			// Example: orderId 0 and not a history report gives the new-order header; any positive
			// id or a history report gives the normal order header.
			settingsAttributes.Add(KEY_ORDER_LABEL, orderId > 0 || isHistoryReport ? SharedStrings.Report_OrderHeader : SharedStrings.Report_NewOrderHeader);
			settingsAttributes.Add(KEY_WORK_LOCATION_LABEL, SharedStrings.Work_Location);
			settingsAttributes.Add(KEY_CUSTOMER_LABEL, SharedStrings.Report_ChecklistCustomer);
			settingsAttributes.Add(KEY_CONTACT_LABEL, SharedStrings.Report_ChecklistContact);
			settingsAttributes.Add(KEY_FROM_LABEL, SharedStrings.Common_From);
			settingsAttributes.Add(KEY_CUSTOMER_SIGNATURE_LABEL, SharedStrings.Report_CustomerSignature);
			settingsAttributes.Add(KEY_USER_SIGNATURE_LABEL, SharedStrings.Report_UserSignature);
			settingsAttributes.Add(KEY_MAIN_PARTICIPANT_LABEL, SharedStrings.Report_MainParticipant);
			settingsAttributes.Add(KEY_SHOW_HEADER, showHeader);
			ReportAttachment customerSignature = null;
			ReportAttachment userSignature = null;
			if (addChecklistSpecificData == true)
			{
				settingsAttributes.Add(KEY_TABLE_WIDTH, getChecklistEntryReturnValue._width);
				// Takes the signature bytes out of the dictionary returned by GetChecklistEntry,
				// which only still holds them when that call ran with addChecklistSettingsData
				// false.
				customerSignature = await CreateFileAttachment(RemoveValue(getChecklistEntryReturnValue._checklistDictionary, KEY_CUSTOMER_SIGNATURE) as byte[], getChecklistEntryReturnValue._checklistValues.HSChecklistID + "_" + FILE_CHECKLIST_CUSTOMER_SIGNATURE);
				settingsAttributes.Add(KEY_CUSTOMER_SIGNATURE_NAME, customerSignature?.Name ?? string.Empty);
				userSignature = await CreateFileAttachment(RemoveValue(getChecklistEntryReturnValue._checklistDictionary, KEY_USER_SIGNATURE) as byte[], getChecklistEntryReturnValue._checklistValues.HSChecklistID + "_" + FILE_CHECKLIST_USER_SIGNATURE);
				settingsAttributes.Add(KEY_USER_SIGNATURE_NAME, userSignature?.Name ?? string.Empty);
			}
			// Time input mode and the decimal separator come from the current settings and number
			// helpers, so values render as the user enters them.
			settingsAttributes.Add(KEY_HOURS_MINUTE_INPUT, _settingsManager.GetSettings().HoursMinutesInput);
			settingsAttributes.Add(KEY_DECIMAL_SEPARATOR, NumberHelper.GetDecimalSeparator());
			settingsAttributes.Add(KEY_EQUIPMENT_LABEL, SharedStrings.Report_SiteEquipment);
			settingsAttributes.Add(KEY_MANUFACTURER_LABEL, SharedStrings.Report_Manufacturer);
			settingsAttributes.Add(KEY_MODEL_LABEL, SharedStrings.Report_Model);
			settingsAttributes.Add(KEY_SERIAL_NUMBER_LABEL, SharedStrings.Report_SerialNumber);
			settingsAttributes.Add(KEY_PLACED_LABEL, SharedStrings.Report_Placed);
			settingsAttributes.Add(KEY_SERVES_LABEL, SharedStrings.Report_EquipmentServes);
			// The contact flags come from the same OrderContactsInfo whose entry is added to the
			// document.
			settingsAttributes.Add(KEY_SHOW_CONTACT_ROLE, orderContactsInfo.ShowContactRole);
			settingsAttributes.Add(KEY_SHOW_CONTACT_TELEPHONE, orderContactsInfo.ShowContactTelephone);
			settingsAttributes.Add(KEY_SHOW_CONTACT_MOBILE, orderContactsInfo.ShowContactMobile);
			settingsAttributes.Add(KEY_SHOW_CONTACT_EMAIL, orderContactsInfo.ShowContactEmail);
			settingsAttributes.Add(KEY_STYLE, GetStylesheet(typeId));

			var settingsEntry = new XmlEntry(tagName, settingsAttributes);

			var returnValues = new GetChecklistSettingsEntryReturnValue
			{
				_xmlEntry = settingsEntry,
				_logoAttachment = logoAttachment,
				_customerSignature = customerSignature,
				_userSignature = userSignature
			};

			return returnValues;
		}		

		public class GetChecklistSettingsEntryReturnValue
		{
			public XmlEntry _xmlEntry;
			public ReportAttachment _logoAttachment;
			public ReportAttachment _customerSignature;
			public ReportAttachment _userSignature;
		}

		/// <summary>
		/// Assembles the report document; customXslt adds the descriptions, hours and costs and
		/// materials entries, and a history report leaves out the installations entry.
		/// </summary>
		public override async Task<ReportData> GenerateReportXmlAsync(ChecklistReportParameters parameters, int typeId, bool customXslt)
		{
			var isHistoryReport = parameters.IsHistoryReport;

			var orderInfo = GetValuesDictionary<VReportOrderSummary>(_dataProvider.GetHeaderValues());

			var orderContactsInfo = GetOrderContacts(parameters.OrderId, orderInfo);

			// Called without settings data so that the width and signatures are added once, to the
			// settings entry instead of the checklist entry.
			var checklistEntryReturnValue = await GetChecklistEntry
			(
				addChecklistSettingsData: false
			);
			var checklistEntry = checklistEntryReturnValue._xmlEntry;

			// Runs after GetChecklistEntry because it needs that call's width, dictionary and
			// checklist values.
			var checklistSettingEntryReturnValue = await GetChecklistSettingsEntry
			(
				tagName: TAG_SETTINGS,
				orderId: parameters.OrderId,
				isHistoryReport: isHistoryReport,
				getChecklistEntryReturnValue: checklistEntryReturnValue,
				orderContactsInfo: orderContactsInfo,
				typeId: typeId,
				addChecklistSpecificData: true,
				showHeader: parameters.ShowHeader
			);

            // The image list is built from the finished settings entry and returned with the
            // report data.
            var availableImages = AddAvailableImages(checklistSettingEntryReturnValue._xmlEntry, typeId);

			XmlEntry descriptionsEntry = null;
			XmlEntry hoursAndCostsEntry = null;
			XmlEntry materialsEntry = null;

			// The display order number from the header is used in the labels entry.
			var orderNumber = (string)orderInfo[KEY_DISPLAY_ORDER_NUMBER];
			var labelsEntry = new XmlEntry(TAG_LABELS, GetLabelsAttributes(orderNumber));

			// These extra entries are only built when customXslt is true; each is added later only
			// if it is not null.
			if (customXslt == true)
			{
				descriptionsEntry = GetDescriptionsEntry(parameters.OrderId, orderInfo);

				var hoursAndCostsInfo = GetHoursAndCosts(parameters.OrderId, orderInfo);
				hoursAndCostsEntry = hoursAndCostsInfo.HoursAndCostsEntry;

				materialsEntry = GetMaterialsEntry(parameters.OrderId, orderInfo);
			}

			// Sub-entry order here sets the element order in the XML: settings, order header,
			// checklist, contacts, then the optional entries and finally the labels.
			var documentEntry = new XmlEntry(TAG_DOCUMENT, new List<XmlEntry>());
			documentEntry.Subentries.Add(checklistSettingEntryReturnValue._xmlEntry);
			var orderInfoEntry = await GetOrderInfoEntryAsync(orderInfo);
			documentEntry.Subentries.Add(orderInfoEntry.OrderHeaderEntry);

			documentEntry.Subentries.Add(checklistEntry);
			documentEntry.Subentries.Add(orderContactsInfo.OrderContactsEntry);
			// History reports skip installations; otherwise the installation from the checklist
			// values is used.
			if (isHistoryReport == false)
			{
				var orderInstallationsEntry = GetOrderInstallationsEntry
				(
					checklistEntryReturnValue._checklistValues.FR_Installation
				);
				documentEntry.Subentries.Add(orderInstallationsEntry);
			}

			if (customXslt == true)
			{
				if (descriptionsEntry != null)
				{
					documentEntry.Subentries.Add(descriptionsEntry);
				}
				if (hoursAndCostsEntry != null)
				{
					documentEntry.Subentries.Add(hoursAndCostsEntry);
				}
				if (materialsEntry != null)
				{
					documentEntry.Subentries.Add(materialsEntry);
				}
			}

			documentEntry.Subentries.Add(labelsEntry);

			// Attachments are added in a fixed order: logo, order header files, signatures when
			// present, then document pictures.
			var outEntry = new ReportData(CreateXml(documentEntry));
            outEntry.AvailableImages.AddRange(availableImages);
            // The logo is added without a null check; here it was set because
            // addChecklistSpecificData was passed as true.
            outEntry.Attachments.Add(checklistSettingEntryReturnValue._logoAttachment);
			outEntry.Attachments.AddRange(orderInfoEntry.Attachments);
			if (checklistSettingEntryReturnValue._customerSignature != null)
			{
				outEntry.Attachments.Add(checklistSettingEntryReturnValue._customerSignature);
			}
			if (checklistSettingEntryReturnValue._userSignature != null)
			{
				outEntry.Attachments.Add(checklistSettingEntryReturnValue._userSignature);
			}
			outEntry.Attachments.AddRange(checklistEntryReturnValue._pictures);

			return outEntry;
		}

		/// <summary>
		/// Returns filename for report.
		/// </summary>
		/// <returns></returns>
		public override string GetFileNamePrefix()
		{
			// Returns the long file name prefix for this report type.
			return FileNamePrefix;
		}

		/// <summary>
		/// Returns short filename for report.
		/// </summary>
		/// <returns></returns>
		public override string GetShortFileNamePrefix()
		{
			// Returns the short file name prefix for this report type.
			return ShortFileNamePrefix;
		}

		/// <summary>
		/// Returns XSLT asset name.
		/// </summary>
		/// <returns></returns>
		public override string GetXsltAssetName()
		{
			return AssetXsltFileName;
		}

		/// <summary>
		/// Returns Css asset name.
		/// </summary>
		/// <returns></returns>
		public override string GetCssAssetName()
		{
			return AssetCssFileName;
		}		

		/// <summary>
		/// Returns true, item should be removed.
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		private bool NeedRemove(Dictionary<string, object> item, ref bool subitemsActivated)
		{
			// Returns true when an item must be hidden. For a level-0 item it also sets
			// subitemsActivated, which decides whether the sub-items after it are shown.
			var level = (int)item[KEY_LEVEL];
			var activateSubitemsValue = (int)item[KEY_ACTIVATE_SUBITEMS_VALUE];
			var dontPrintNotrelevant = (bool)item[KEY_DONT_PRINT_NOTRELEVANT];
			var dataType = (int)item[KEY_DATA_TYPE];
		    
		    bool subitemsActivatedByDefault = activateSubitemsValue != 0;
		    // A missing or non-numeric state leaves itemState at 0.
		    int.TryParse((string) item[KEY_STATE], out var itemState);

			if (level == 0)
			{
				// Example: activate value 1 and state "1" shows the sub-items, state "2" hides
				// them; an activate value of 0 always shows them. The level-0 item itself stays
				// either way.
				subitemsActivated = (!subitemsActivatedByDefault) || (activateSubitemsValue == itemState);
			}
			else
			{
				// Sub-items of an inactive parent are removed without checking the not-relevant
				// rule.
				if (subitemsActivated == false)
				{
					// do not display subitems 
					return true;
				}
			}

			// Check "Do not display, if not relevant".
			return dontPrintNotrelevant == true && dataType < 4 && itemState == 3;
		}

		/// <summary>
		/// Calculates report table width and add additional info and measuring properties to item dictionaries.
		/// </summary>
		/// <param name="items"></param>
		/// <returns></returns>
		private int AddFormattedItems(List<Dictionary<string, object>> items)
		{
			// Adds extra info, measuring, state 1 and state 2 strings to each item and returns the
			// table width: 4 when any item has a measuring value, else 3.
			var measuringPresented = false;
			foreach (var item in items)
			{
				// The info text is split into extra info and an optional measuring value.
				var measuringInfo = MeasuringInfoParser.Parse((string)item[KEY_INFO]);
				item.Add(KEY_EXTRA_INFO, measuringInfo.AdditionalInfo);
				string measuring;
				if (measuringInfo.MeasuringValue != null)
				{
					// The value is written in invariant culture with the unit after a space when
					// there is one; for example 12.5 with unit "bar" gives "12.5 bar".
					measuring = measuringInfo.MeasuringValue.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + (item[KEY_UNIT] != null ? " " + item[KEY_UNIT] : string.Empty);
					measuringPresented = true;
				}
				else
				{
					measuring = string.Empty;
				}
				item.Add(KEY_MEASURING, measuring);

				var dataType = (ChecklistItemType)item[KEY_DATA_TYPE];
				var state = item[KEY_STATE] != null ? (string)item[KEY_STATE] : string.Empty;
				var stateStr = GetState(dataType, state, (int)item[KEY_SHOW_TIME]);
				item.Add(KEY_STATE_1, stateStr);
				var dataTypeInfo = GetDataTypeInfo(dataType, state);
				item.Add(KEY_STATE_2, dataTypeInfo);
			}
			// The extra column is counted only when at least one item has a measuring value.
			return measuringPresented ? 4 : 3;
		}

		/// <summary>
		/// Convert item state value as string for report.
		/// </summary>
		/// <param name="dataType"></param>
		/// <param name="state"></param>
		/// <param name="showTime"></param>
		/// <returns></returns>
		private string GetState(ChecklistItemType dataType, string state, int showTime)
		{
			// A switch with a state other than done gets no match in the later checks, so it ends
			// up empty.
			if (ChecklistItemType.SWITCH.Equals(dataType))
			{ 
				if (STATE_DONE.Equals(state))
				{
					return SharedStrings.ChecklistItemDetails_CarriedOut;
				}
			}
			
			if (ChecklistItemType.RADIO_BUTTONS_OK_DESC.Equals(dataType))
			{
				 if (STATE_OK.Equals(state))
				{
					return SharedStrings.Common_OK;
				}
				else if (STATE_DISCREPANCY.Equals(state))
				{
					return SharedStrings.ChecklistItemDetails_Discrepancy;
				}
			}
			
			if (ChecklistItemType.RADIO_BUTTONS_YES_NO.Equals(dataType))
			{
				if (STATE_YES.Equals(state))
				{
					return SharedStrings.Yes;
				}
				else if (STATE_NO.Equals(state))
				{
					return SharedStrings.No;
				}
			}
			
			// Free-entry types show their raw state text as it is.
			if (ChecklistItemType.TEXT.Equals(dataType) || 
				ChecklistItemType.NUMBER.Equals(dataType) ||
				ChecklistItemType.MULTILINE_TEXT.Equals(dataType))
			{
				return state;
			}
			
			// Dates are formatted by GetDate, with showTime choosing date only or date and time.
			if (ChecklistItemType.DATE.Equals(dataType))
			{
				return GetDate(state, showTime);
			}
			
			// UNKNOWN
			return string.Empty;
		}

		/// <summary>
		/// Convert item state value as date string for report.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="showTime"></param>
		/// <returns></returns>
		private string GetDate(string source, int showTime)
		{
			// A state that gives the default DateTime is treated as no date and yields an empty
			// string.
			var dateTime = ChecklistSpecial.StateStringToDateTime(source);
			if (dateTime != default(System.DateTime))
			{
				// Any showTime other than IntValueFalse adds the time.
				if (showTime != IntValueFalse)
				{
					return dateTime.ToString(DateWithTimeFormat);
				}
				else
				{
					return dateTime.ToString(OnlyDateFormat);
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Get state 2 information for report.
		/// </summary>
		/// <param name="dataType"></param>
		/// <param name="state"></param>
		/// <returns></returns>
		private string GetDataTypeInfo(ChecklistItemType dataType, string state)
		{
			// The second state column is only filled for radio-button types, for the
			// not-carried-out and not-relevant codes.
			if (NorbeVio.Bll.Models.CommonItemContentItemModel.IsRadiobuttonType(dataType))
			{
				if (STATE_NOT_CARRIED_OUT.Equals(state))
				{
					return SharedStrings.ChecklistItemDetails_NotCarriedOut;
				}
				else if (STATE_NOT_RELEVANT.Equals(state))
				{
					return SharedStrings.ChecklistItemDetails_NotRelevant;
				}
			}
			
			// Empty for other types and states, so the report shows nothing there.
			return string.Empty;
		}
	}
}

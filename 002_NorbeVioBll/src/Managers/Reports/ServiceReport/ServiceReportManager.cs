/*
 * Builds the XML data for the equipment service report. Service task rows from the data provider
 * are filtered and cleaned up, then grouped first by equipment and then by service form name, and
 * nested into equipment, form and task entries. Labels, settings and the order header are added
 * alongside them. The document is returned as ReportData with the logo, header attachments and
 * task pictures. The remaining overrides give the base report manager the XSLT, CSS and file-name
 * prefixes to use with this XML.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Reporting;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Helpers.Xml;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NorbeVio.Bll.Managers.Reports.ServiceReport
{
	public class ServiceReportManager : BaseReportManager<ServiceReportParameters>
	{
		private static readonly string FileNamePrefix = "equipment";
		private static readonly string ShortFileNamePrefix = "EQ";
		private static readonly string AssetXsltFileName = "equipment_report.xslt";
		private static readonly string AssetCssFileName = "equipment_style.css";

		/// <summary>
		/// Status codes read by GetTaskStatus: 0 gives the not-done text, 1 the done text, and any
		/// other value the discrepancy text.
		/// </summary>
		private static readonly int STATUS_NOT_DONE = 0;
		private static readonly int STATUS_DONE = 1;
		private static readonly int STATUS_DISCREPANCY = 2;

		private ISharedPreferences _sharedPreferences;
		private readonly ICategoryRepository _categoryRepository;
		private IServiceOrderReportDataProvider _dataProvider;

		public ServiceReportManager(
			IOrderManager orderManager,
			ISettingsManager settingsManager,
			IFileRepository fileRepository,
			ISharedPreferences sharedPreferences,
			ICategoryRepository categoryRepository,
			IServiceOrderReportDataProvider dataProvider
			) : base(orderManager, settingsManager, fileRepository, dataProvider)
		{
			_sharedPreferences = sharedPreferences;
			_categoryRepository = categoryRepository;
			_dataProvider = dataProvider;
		}

		/// <summary>
		/// Works in two passes. The first pass turns each task into a value dictionary and buckets
		/// it under its equipment and form. The second pass turns the buckets into nested XML
		/// entries. The static parts of the document are appended after that.
		/// </summary>
		public override async Task<ReportData> GenerateReportXmlAsync(ServiceReportParameters parameters, int typeId, bool customXslt = false)
		{
			// The header values supply the order number used in the report title label, and later
			// the order header entry itself.
			var orderInfo = GetValuesDictionary(_dataProvider.GetHeaderValues());
            var displayOrderNumber = (string)orderInfo[KEY_DISPLAY_ORDER_NUMBER];
			var serviceTasksListEntry = new XmlEntry(TAG_SERVICE_TASKS, new List<XmlEntry>());

			var serviceTasksValues = _dataProvider.GetServiceTasksValues()
                .Select(task =>
                {
                    // When a task has no result text, a positive status and data type 3, its
                    // status number is written into Result in place, so the state text built later
                    // has a value to work from.
                    if (string.IsNullOrEmpty(task.Result) && task.TaskStatus > 0 && task.DataType == 3)
                    {
                        task.Result = task.TaskStatus.ToString();
                    }
                    return task;
                })
                .ToList()
				.Select(v => GetValuesDictionary(v))
				.ToList();

			var equipmentDictionary = new Dictionary<EquipmentInfo, Dictionary<object, List<Dictionary<string, object>>>>();
			var pictures = new List<ReportAttachment>();
			foreach (Dictionary<string, object> serviceTask in serviceTasksValues)
			{
				// With the only-discrepancies preference on, tasks whose discrepancy type is 0 are
				// left out of the report, including their pictures.
				if (_sharedPreferences.ReportShowOnlyDiscrepancies &&
					(int)serviceTask[KEY_FR_DISCREPANCY_TYPE] == 0)
				{
					continue;
				}

				// The equipment and form fields are taken out of each task dictionary. They become
				// attributes of the enclosing equipment and form entries, so they are not repeated
				// on every task.
				var equipmentId = (int)RemoveValue(serviceTask, KEY_FR_INSTALLATION);
				var equipmentBackofficeId = (string)RemoveValue(serviceTask, KEY_EQUIPMENT_BACKOFFICE_ID);
				var equipmentName = (string)RemoveValue(serviceTask, KEY_EQUIPMENT_NAME);
				var EquipmentManufacturer = (string)RemoveValue(serviceTask, KEY_EQUIPMENT_MANUFACTURER);
				var EquipmentModel = (string)RemoveValue(serviceTask, KEY_EQUIPMENT_MODEL);
				var EquipmentSerialNumber = (string)RemoveValue(serviceTask, KEY_EQUIPMENT_SERIALNO);
				var serviceFormName = (string)RemoveValue(serviceTask, KEY_SERVICE_FORM_NAME);

				// Dictionary.Add throws on a key that is already present, so the raw date is
				// removed first and then added back as a string. The picture and measuring value
				// below follow the same remove-then-add order.
				serviceTask.Add(KEY_TASK_DATE, ((System.DateTime)RemoveValue(serviceTask, KEY_TASK_DATE)).ToStringOrEmpty());

				// If no picture file can be created, the task is still emitted, with an empty
				// picture name and no attachment.
				var pictureAttachment = await CreateFile((string)RemoveValue(serviceTask, KEY_PICTURE_FILE));
				if (pictureAttachment != null)
				{
					pictures.Add(pictureAttachment);
				}
				serviceTask.Add(KEY_PICTURE_FILE, pictureAttachment != null ? pictureAttachment.Name : string.Empty);

				// A measuring value of 0 with a blank unit is treated as not measured. It is
				// replaced by an empty string so the report shows nothing, where it would
				// otherwise show 0.
				if ((double)serviceTask[KEY_MEASURING_VALUE] == 0 &&
					string.IsNullOrWhiteSpace((string)serviceTask[KEY_MEASURING_UNIT]))
				{
					RemoveValue(serviceTask, KEY_MEASURING_VALUE);
					serviceTask.Add(KEY_MEASURING_VALUE, string.Empty);
				}

				// Tasks are grouped under one equipment node only when their EquipmentInfo keys
				// compare equal in the dictionary.
				EquipmentInfo equipmentKey = new EquipmentInfo(equipmentId, equipmentBackofficeId, equipmentName, EquipmentManufacturer, EquipmentModel, EquipmentSerialNumber);
				Dictionary<object, List<Dictionary<string, object>>> serviceFormToTaskListDictionary;
				if (equipmentDictionary.ContainsKey(equipmentKey))
				{
					serviceFormToTaskListDictionary = equipmentDictionary[equipmentKey];
				}
				else
				{
					serviceFormToTaskListDictionary = new Dictionary<object, List<Dictionary<string, object>>>();
					equipmentDictionary.Add(equipmentKey, serviceFormToTaskListDictionary);
				}

				List<Dictionary<string, object>> taskList;
				if (serviceFormToTaskListDictionary.ContainsKey(serviceFormName))
				{
					taskList = serviceFormToTaskListDictionary[serviceFormName];
				}
				else
				{
					taskList = new List<Dictionary<string, object>>();
					serviceFormToTaskListDictionary.Add(serviceFormName, taskList);
				}

				taskList.Add(serviceTask);
			}

			// Second pass: each equipment becomes one entry carrying its descriptive fields. Each
			// form name becomes a child entry, and each task becomes a leaf entry under it.
			foreach(var keyValue in equipmentDictionary) {
				EquipmentInfo equipment = keyValue.Key;
				var equipmentTaskAttributes = new Dictionary<string, object>();
				equipmentTaskAttributes.Add(KEY_EQUIPMENT_BACKOFFICE_ID, equipment.EquipmentBackofficeId);
				equipmentTaskAttributes.Add(KEY_EQUIPMENT_NAME, equipment.EquipmentName);
				equipmentTaskAttributes.Add(KEY_EQUIPMENT_MANUFACTURER, equipment.EquipmentManufacturer);
				equipmentTaskAttributes.Add(KEY_EQUIPMENT_MODEL, equipment.EquipmentModel);
				equipmentTaskAttributes.Add(KEY_EQUIPMENT_SERIALNO, equipment.EquipmentSerialNumber);

				var equipmentEntry = new XmlEntry(TAG_EQUIPMENT_TASKS, equipmentTaskAttributes, new List<XmlEntry>());
				serviceTasksListEntry.Subentries.Add(equipmentEntry);
                foreach (var serviceFormValue in keyValue.Value)
                {
                    var serviceFormAttributes = new Dictionary<string, object>();
                    serviceFormAttributes.Add(KEY_SERVICE_FORM_NAME, serviceFormValue.Key);

					var serviceFormEntry = new XmlEntry(TAG_SERVICE_FORM, serviceFormAttributes, new List<XmlEntry>());
                    equipmentEntry.Subentries.Add(serviceFormEntry);

                    foreach(var serviceTaskValue in serviceFormValue.Value)
                    {
                        // The numeric status is swapped for display text derived from the result
                        // and the task data type. For example, a task that got Result "1" above
                        // now carries the state text for "1".
                        RemoveValue(serviceTaskValue, KEY_TASK_STATUS);
                        var taskResult = (string)serviceTaskValue[KEY_TASK_RESULT];
                        var taskType = serviceTaskValue[KEY_TASK_DATATYPE];
                        var taskResultText = CommonItemContentItemModel.GetStateText(taskResult, (ChecklistItemType)taskType);
                        serviceTaskValue.Add(KEY_TASK_STATUS, taskResultText);

                        // Discrepancy type 0, or a type with no matching category, gives empty
                        // name and ID attributes.
                        VBaseCategory discrepancy = GetDiscrepancy((int)RemoveValue(serviceTaskValue, KEY_FR_DISCREPANCY_TYPE));
                        serviceTaskValue.Add(KEY_DISCREPANCY, discrepancy != null ? discrepancy.Name : "");
                        serviceTaskValue.Add(KEY_DISCREPANCY_ID, discrepancy != null ? discrepancy.IdBaksystem : "");

                        var serviceTaskEntry = new XmlEntry(TAG_SERVICE_TASK, serviceTaskValue);
                        serviceFormEntry.Subentries.Add(serviceTaskEntry);
                    }
                }
			}

			// Labels are localized column and heading captions. Only the title is made from order
			// data.
			var labelsEntry = new XmlEntry(TAG_LABELS, GetLabelsAttributesEquipment(displayOrderNumber));

			var settingsLocal = _settingsManager.GetSettingsLocal();

			var settingsAttributes = new Dictionary<string, object>();

			settingsAttributes.Add(KEY_STYLE, GetStylesheet(typeId));

			// The logo is both referenced by name in the settings and attached to the result.
			var logoAttachment = await GetLogoAsync();
			settingsAttributes.Add(KEY_LOGO, logoAttachment.Name);

			// The start and finish dates are flagged as 1 or 0. The other show flags pass the
			// setting values through as they are.
			settingsAttributes.Add(KEY_SHOW_START_FINISH, settingsLocal.OrderSummaryFieldStartFinishDate ? 1 : 0);
			settingsAttributes.Add(KEY_SHOW_HEADER, true);
			settingsAttributes.Add(KEY_SHOW_EQUIPMENT_NUMBER, _settingsManager.GetSettings().DisplayEquipmentNumber);

			settingsAttributes.Add(KEY_SHOW_ACTION_PLAN, _sharedPreferences.ReportShowActionPlan);
            settingsAttributes.Add(KEY_SHOW_TASK_ID, _sharedPreferences.ReportShowTaskId);

			settingsAttributes.Add(KEY_DECIMAL_SEPARATOR, NumberHelper.GetDecimalSeparator());

			var settingsEntry = new XmlEntry(TAG_SETTINGS, settingsAttributes);

			var availableImages = AddAvailableImages(settingsEntry, typeId);

			// Child order inside the document: the order header, the equipment tasks, the labels,
			// then the settings.
			var documentEntry = new XmlEntry(TAG_DOCUMENT, new List<XmlEntry>());
			var orderInfoEntry = await GetOrderInfoEntryAsync(orderInfo);
			documentEntry.Subentries.Add(orderInfoEntry.OrderHeaderEntry);
			documentEntry.Subentries.Add(serviceTasksListEntry);
			documentEntry.Subentries.Add(labelsEntry);
			documentEntry.Subentries.Add(settingsEntry);

			var result = new ReportData(CreateXml(documentEntry));
			result.AvailableImages.AddRange(availableImages);
			result.Attachments.Add(logoAttachment);
			result.Attachments.AddRange(orderInfoEntry.Attachments);
			result.Attachments.AddRange(pictures);
			return result;
		}

		/// <summary>
		/// Maps a status code to its localized text. Any code other than 0 or 1 falls through to
		/// the discrepancy text.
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
		/// Looks up the discrepancy category whose CategoryId equals the given type. It returns
		/// null for type 0, for a null category list or when nothing matches. The category list is
		/// fetched again on each call, which is once per emitted task.
		/// </summary>
		private VBaseCategory GetDiscrepancy(int discrepancyType)
		{
			if (0 != discrepancyType)
			{
				List<VBaseCategory> discrepancies = _categoryRepository.GetCategoryDiscrepancies();
				if (discrepancies != null)
				{
					foreach (VBaseCategory discrepancy in discrepancies)
					{
						if (discrepancy.CategoryId == discrepancyType)
						{
							return discrepancy;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Builds the caption dictionary for the labels entry. The report title is formatted with
		/// the order number, for example Report_Order filled with "1234".
		/// </summary>
		private Dictionary<string, object> GetLabelsAttributesEquipment(string orderNumber)
		{
			return new Dictionary<string, object>
			{
				{KEY_REPORT_TITLE, string.Format(SharedStrings.Report_Order, orderNumber)},
				{KEY_CUSTOMER_TITLE, SharedStrings.Report_Customer},
				{KEY_FROM, SharedStrings.Common_From},
				{KEY_ORG_NR, SharedStrings.Report_CompanyNumber},
				{KEY_WORKPLACE, SharedStrings.Report_WorkLocation},
				{KEY_CONTACT, SharedStrings.Report_Contact},
				{KEY_START_DATE, SharedStrings.Report_StartDate},
				{KEY_FINISH_DATE, SharedStrings.Report_FinishDate},
				{KEY_EQUIPMENT, SharedStrings.Report_Equipment},
				{KEY_SERVICE_FROM, SharedStrings.Report_ServiceFrom},
				{KEY_DESCRIPTION, SharedStrings.Report_Description},
				{KEY_STATUS, SharedStrings.Report_Status},
				{KEY_COMMENT, SharedStrings.Report_Comment},
				{KEY_MEASURING_VALUE, SharedStrings.Report_MeasuringValue},
				{KEY_UNIT, SharedStrings.Report_Unit},
				{KEY_DISCREPANCY, SharedStrings.Report_Discrepancy},
				{KEY_CUSTOMER_SIGNATURE, SharedStrings.Report_CustomerSignature},
				{KEY_USER_SIGNATURE, SharedStrings.Report_UserSignature},
				{KEY_EQUIPMENT_MANUFACTURER, SharedStrings.Report_Manufacturer},
				{KEY_EQUIPMENT_MODEL, SharedStrings.Report_Model},
				{KEY_EQUIPMENT_SERIALNO, SharedStrings.Report_SerialNumber},
				{KEY_SITE_EQUIPMENT, SharedStrings.Report_SiteEquipment},
				{KEY_CHECK, SharedStrings.Report_Check},
				{KEY_DATE, SharedStrings.Report_Date},
				{KEY_ACTION_DESCRIPTION, SharedStrings.Report_ActionDescription},
				{KEY_ACTION_DATE, SharedStrings.Report_ActionDate},
				{KEY_SIGNATURE, SharedStrings.Report_Signature},
				{KEY_TASK_ID, SharedStrings.Report_TaskId}
			};
		}

		/// <summary>
		/// The overrides below give the base report manager the asset and file-name constants of
		/// this report.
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

/*
 * An abstract generic base for report managers that turns order data into XML for an XSLT template
 * and gathers the files the rendered report needs. Subclasses supply the report XML and the
 * file-name prefixes and asset names. From those prefixes the constructor builds a regex that
 * `GetReportFilesInfo` uses to pick stored template, stylesheet and image files by report type id.
 * When no stored file has content, the bundled asset is copied into the report temporary directory
 * instead. The helper builders turn each data object into a dictionary keyed by its serialization
 * name, reformat values in place and wrap them in `XmlEntry` nodes. `GetOrderInfoEntryAsync`
 * removes the grouping lists that the description, hours and material builders read, so those
 * builders must get that dictionary first.
 */
namespace NorbeVio.Bll.Managers.Reports
{
	using NorbeVio.Bll.Interfaces;
	using NorbeVio.Bll.Models;
	using NorbeVio.Core.Services.Device;
	using NorbeVio.Dal.Interfaces;
	using NorbeVio.Resource.LocalizedStrings;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Runtime.Serialization;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Threading.Tasks;
	using Xamarin.Forms;
	using NorbeVio.Core.Services.PhoneMessaging;
	using NorbeVio.Core.Helpers;
	using NorbeVio.Core.Helpers.Xml;
	using NorbeVio.Bll.Reporting;
    using NorbeVio.Dal.Models;
    using NorbeVio.Bll.Converters;
	using System.Xml.Serialization;

	public abstract class BaseReportManager<ReportParameters> : BaseReportManager, IReportManager<ReportParameters>
	{
		/// <summary>
		/// Built once in the constructor. Group 3 is the optional numeric type id, group 4 the base
		/// name and group 6 the extension. For example, with a prefix "ab", the name
		/// "ab_12_logo.png" gives "12", "logo" and "png", and "ab_logo.png" gives an empty group 3.
		/// With several ids such as "ab_3_12_logo.png", group 3 holds the last one, "12".
		/// </summary>
		protected Regex _fileNamePattern;
        /// <summary>
        /// Captures the value of each double-quoted `src` attribute in the rendered HTML;
        /// single-quoted values are not matched.
        /// </summary>
        private Regex _htmlSourcePattern;
		
		// Managers
		protected ISettingsManager _settingsManager;
		protected IFileRepository _fileRepository;
		protected IOrderManager _orderManager;

		/// <summary>
		/// Source of the order rows. It is readonly, so it keeps the instance given to the
		/// constructor.
		/// </summary>
		protected readonly IOrderReportDataProvider _dataProvider;
		
		public abstract Task<ReportData> GenerateReportXmlAsync(ReportParameters parameters, int typeId, bool xsltFromFile);
		public abstract string GetFileNamePrefix();
		public abstract string GetShortFileNamePrefix();
		public abstract string GetXsltAssetName();
		public abstract string GetCssAssetName();

		/// <summary>
		/// Turns each cased letter into a two-letter class, e.g. "Ab1" becomes "[aA][bB]1".
		/// Characters whose lower and upper forms match are appended unchanged.
		/// </summary>
		private string ToCaseInsensitivePattern(string source)
		{
			string lowerCase = source.ToLower();
			string upperCase = source.ToUpper();
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < source.Length; i++)
			{
				char c = lowerCase[i];
				char C = upperCase[i];
				if (c == C)
				{
					builder.Append(c);
				}
				else
				{
					builder.Append("[").Append(c).Append(C).Append("]");
				}
			}
			return builder.ToString();
		}
		
		/// <summary>
		/// The constructor calls the abstract prefix methods, so the overrides run before any
		/// derived constructor body. They must not depend on fields that a derived constructor
		/// sets.
		/// </summary>
		public BaseReportManager(IOrderManager orderManager, ISettingsManager settingsManager, IFileRepository fileRepository, IOrderReportDataProvider dataProvider)
		{
			_orderManager = orderManager;
			_settingsManager = settingsManager;
			_fileRepository = fileRepository;

			// data provider
			_dataProvider = dataProvider;

            _fileNamePattern = new Regex("(" + ToCaseInsensitivePattern(GetShortFileNamePrefix()) + "|" + ToCaseInsensitivePattern(GetFileNamePrefix()) + ")_(([\\d]+)_)*(.*)([.]([xX][sS][lL][tT]|[cC][sS][sS]|[pP][nN][gG]))");
			// Spaces or tabs are allowed around the equals sign, so both `src="x.png"` and `src =
			// "x.png"` yield "x.png".
			_htmlSourcePattern = new Regex("src[ \t]*=[ \t]*\"([^\"]*)\"");
		}

		public string CreateXml(XmlEntry rootEntry)
		{
			return XmlHelper.CreateXml(rootEntry);
		}
		
		public string GetLogoAssetName()
		{
			return ASSET_LOGO_FILE_NAME;
		}
		
		private string GetXsltFileName()
		{
			return GetFileNamePrefix() + ReportXsltFilenamePostfix;
		}

		/// <summary>
		/// Returns a path to a usable XSLT file. The boolean in `XsltFileInfo` is true when the
		/// file came from the database and false when it came from the bundled asset.
		/// </summary>
		public async Task<XsltFileInfo> GetReportXsltAsync(int typeId)
		{
			List<ReportFileInfo> templateInfo = GetReportFilesInfo(FILE_TEMPLATE_PREFIX + GetFileNamePrefix(), TEMPLATE_EXTENSION, typeId);

			// The list is sorted by base name, so index 0 is the first name in sort order among
			// the best-priority matches.
			if (templateInfo.Count > 0)
			{
				// read file from db
				string xsltFilePath = await CreateFileFromDatabaseAsync(templateInfo[0].FilePath, templateInfo[0].FullName);

				if (!String.IsNullOrEmpty(xsltFilePath))
				{
					return new XsltFileInfo(xsltFilePath, true);
				}
			}

			// This fallback also runs when a stored template exists but its content is null or at
			// most one byte long, because `CreateFileFromDatabaseAsync` then returns null.
			return new XsltFileInfo(CreateFileFromAsset(GetXsltAssetName(), GetXsltFileName()), false);
		}
		
		/// <summary>
		/// Unlike `GetReportXsltAsync`, this returns the CSS text itself rather than a file path.
		/// It falls back to the asset text when no stored file has more than one byte.
		/// </summary>
		public string GetStylesheet(int typeId)
		{
			List<ReportFileInfo> templateInfo = GetReportFilesInfo(FILE_TEMPLATE_PREFIX + GetFileNamePrefix(), STYLE_EXTENSION, typeId);

			if (templateInfo.Count > 0)
			{
				// read content from db
				Dal.Models.File file = GetFileFromDatabase(templateInfo[0].FilePath);

				if (file?.Content != null && file.Content.Length > 1)
				{
					return Encoding.UTF8.GetString(file.Content, 0, file.Content.Length);
				}
			}

			return DependencyService.Get<IFileSystemService>().ReadAsset(GetCssAssetName());
		}

		/// <summary>
		/// Looks for the logo under the template prefix in the database. If that yields no file,
		/// the bundled logo asset is copied to the same file name.
		/// </summary>
		public async Task<ReportAttachment> GetLogoAsync()
		{
			string logoFilePath = await CreateFileFromDatabaseAsync(FILE_TEMPLATE_PREFIX + FILE_LOGO, FILE_LOGO);

			if (String.IsNullOrEmpty(logoFilePath))
			{
				return new ReportAttachment(FILE_LOGO, CreateFileFromAsset(GetLogoAssetName(), FILE_LOGO));
			}

			return new ReportAttachment(FILE_LOGO, logoFilePath);
		}
		
		public ReportAttachment GetImageFromAsset(string imageName, string imageAssetName)
		{
			return new ReportAttachment(imageName, CreateFileFromAsset(imageAssetName, imageName));
		}

		/// <summary>
		/// Returns the path of the written file, or null when the content is null, has at most one
		/// byte, or the write does not report success.
		/// </summary>
		protected async Task<string> CreateFile(byte[] fileContent, string fileName)
		{
			string filePath = null;

			if (fileContent != null && fileContent.Length > 1)
			{
				IFileSystemService fileSystemService = DependencyService.Get<IFileSystemService>();

				// prepare filePath
				string toFilePath = fileSystemService.CreateOrTruncateFile(ReportTemporaryDirectory, fileName);

				// write content to file
				var result = await FileHelper.WriteToFile(toFilePath, fileContent);

				if (result.Success)
				{
					filePath = toFilePath;
				}
			}

			return filePath;
		}

		/// <summary>
		/// Reads the stored file and writes it to a temporary file. Returns null when the record is
		/// missing or holds one byte or less.
		/// </summary>
		private async Task<string> CreateFileFromDatabaseAsync(string databaseFilePath, string toFileName)
		{
			Dal.Models.File file = GetFileFromDatabase(databaseFilePath);

			return file?.Content != null && file.Content.Length > 1
				? await CreateFile(file.Content, toFileName)
				: null;
		}

		/// <summary>
		/// Builds an attachment named after the last backslash segment of the stored path. Returns
		/// null for an empty path or when nothing could be written.
		/// </summary>
		protected async Task<ReportAttachment> CreateFile(string filePathInDataBase)
		{
			ReportAttachment attachment = null;
			if (!String.IsNullOrEmpty(filePathInDataBase))
			{
				// With no backslash, `LastIndexOf` gives -1, so the substring starts at 0 and the
				// whole path is used. For example, "a\\b\\c.png" gives "c.png".
				string fileName = filePathInDataBase.Substring(filePathInDataBase.LastIndexOf("\\") + 1);
				string filePath = await CreateFileFromDatabaseAsync(filePathInDataBase, fileName);

				if (!String.IsNullOrEmpty(filePath))
				{
					attachment = new ReportAttachment(fileName, filePath);
				}
			}
			return attachment;
		}

		/// <summary>
		/// Wraps `CreateFile`: null or too-short content yields a null attachment rather than an
		/// exception.
		/// </summary>
		protected async Task<ReportAttachment> CreateFileAttachment(byte[] fileContent, string fileName)
		{
			ReportAttachment attachment = null;
			string filePath = await CreateFile(fileContent, fileName);

			if (!String.IsNullOrEmpty(filePath))
			{
				attachment = new ReportAttachment(fileName, filePath);
			}
			return attachment;
		}
		
		/// <summary>
		/// Copies a bundled asset into the temporary directory and returns the new path, with no
		/// check for a missing asset.
		/// </summary>
		private string CreateFileFromAsset(string assetName, string toFileName)
		{
			IFileSystemService fileSystemService = DependencyService.Get<IFileSystemService>();
			string toFilePath = fileSystemService.CreateOrTruncateFile(ReportTemporaryDirectory, toFileName);
			fileSystemService.CopyAssetToFile(assetName, toFilePath);
			// Setting the attributes to Normal clears flags such as ReadOnly that the copied file
			// may carry.
			System.IO.File.SetAttributes(toFilePath, FileAttributes.Normal);
			return toFilePath;
		}
		
		/// <summary>
		/// Lists the repository files in the directory with the given extension and keeps, per base
		/// name, the best match for `typeId`. A file with a matching type id ranks 2, a file
		/// without an id ranks 1, and a file for another type is dropped.
		/// </summary>
		protected List<ReportFileInfo> GetReportFilesInfo(string directoryName, string extension, int typeId)
		{
			List<Dal.Models.File> files = _fileRepository.GetFilesFromDirectory(directoryName, extension, false);

			SortedDictionary<string, ReportFileInfo> dictionary = new SortedDictionary<string, ReportFileInfo>();
			foreach (Dal.Models.File file in files)
			{
				string filePath = file.FilePath;
				// Assumes every stored path starts with the template prefix. The regex is applied
				// to the remainder.
				string relativePath = filePath.Substring(FILE_TEMPLATE_PREFIX.Length);

				// `Match` is not anchored, so the pattern may match anywhere in the relative path.
				Match m = _fileNamePattern.Match(relativePath);
				if (m.Success)
				{
					string typeIdString = m.Groups[3].Value;
					string name = m.Groups[4].Value;
					string ext = m.Groups[6].Value;
					int priority = -1;
					// `int.Parse` throws if the digits overflow an int, e.g. a type id longer than
					// ten digits.
					if (!string.IsNullOrEmpty(typeIdString))
					{
						if (int.Parse(typeIdString) == typeId)
						{
							priority = 2;
						}
					}
					else
					{
						priority = 1;
					}
					// Priority -1 means the file carries a different type id and is skipped.
					if (priority > 0) // still file priority > 0
					{
						NorbeVio.Bll.Managers.Reports.ReportFileInfo existing;
						// A type-specific file replaces a generic one with the same base name,
						// whichever is listed first. Between two files of equal priority, the
						// first one listed wins.
						if (!dictionary.TryGetValue(name, out existing) || priority > existing.Priority)
						{
							dictionary[name] = new ReportFileInfo(filePath, name, ext, priority);
						}
					}
				}
			}
			
			// The values come out ordered by base name, because the dictionary is a
			// `SortedDictionary`.
			return new List<ReportFileInfo>(dictionary.Values);
		}
		
		/// <summary>
		/// Collects the images available for this type, found under the short prefix rather than
		/// the long one used for templates. If there are any, it appends one images entry listing
		/// their base names to the settings XML. The returned list lets the caller attach only the
		/// images the HTML uses later.
		/// </summary>
		protected List<ReportFileInfo> AddAvailableImages(XmlEntry settingsEntry, int typeId)
		{
			List<ReportFileInfo> availableImages = new List<ReportFileInfo>();
			availableImages.AddRange(GetReportFilesInfo(FILE_TEMPLATE_PREFIX + GetShortFileNamePrefix(), IMAGE_EXTENSION, typeId));
			if (availableImages.Count > 0)
			{
				// add a new tag entry listing image names
				IList<XmlEntry> list = settingsEntry.Subentries;
				// The settings entry may have no child list yet, so one is created and assigned
				// before the images entry is added.
				if (list == null)
				{
					list = new List<XmlEntry>();
					settingsEntry.Subentries = list;
				}

				XmlEntry entry = new XmlEntry(TAG_IMAGES, new List<XmlEntry>());
				foreach (ReportFileInfo info in availableImages)
				{
					entry.Subentries.Add(new XmlEntry(TAG_IMAGE_NAME, info.Name));
				}
				list.Add(entry);
			}
			return availableImages;
		}

		/// <summary>
		/// Writes to temporary files, and attaches, only those available images whose full name
		/// appears as a `src` value in the rendered HTML. Images that are stored but unused are not
		/// attached.
		/// </summary>
		public async Task LoadUsedImagesAsync(ReportData reportData)
		{
			ISet<string> usedImages = GetUsedHtmlSources(reportData.Html);
			foreach (ReportFileInfo ifo in reportData.AvailableImages)
			{
				string fileName = ifo.FullName;
				// The set compares without regard to case, so `src="LOGO.PNG"` matches a file
				// named "logo.png".
				if (usedImages.Contains(fileName))
				{
					string fileContent = await CreateFileFromDatabaseAsync(ifo.FilePath, fileName);
					if (!string.IsNullOrEmpty(fileContent))
					{
						reportData.Attachments.Add(new ReportAttachment(fileName, fileContent));
					}
				}
			}
		}

		private ISet<string> GetUsedHtmlSources(string htmlContent)
		{
			// A set keeps each source once, even when the HTML refers to the same image several
			// times.
			ISet<string> usedImages = new SortedSet<string>(StringComparer.OrdinalIgnoreCase);
			MatchCollection matches = _htmlSourcePattern.Matches(htmlContent);
			foreach (Match m in matches)
			{
				usedImages.Add(m.Groups[1].Value);
			}
			return usedImages;
		}

		public Dal.Models.File GetFileFromDatabase(string filePath)
		{
			return _fileRepository.GetFileByPath(filePath);
		}
		
		/// <summary>
		/// Returns the trimmed text of the value, or an empty string for null.
		/// </summary>
		protected string GetString(object value)
		{
			return value != null
				? value.ToString().Trim()
				: string.Empty;
		}
		
		/// <summary>
		/// Returns the removed value, or null when the key is absent. Callers that unbox the
		/// result, such as `(DateTime)`, therefore need the key to be present.
		/// </summary>
		protected object RemoveValue(Dictionary<string, object> dictionary, string key)
		{
			if (dictionary.ContainsKey(key))
			{
				object value = dictionary[key];
				dictionary.Remove(key);
				return value;
			}
			return null;
		}

		/// <summary>
		/// Acts only when the key exists and its value is null or empty. The value must be a string
		/// or null, or the cast throws.
		/// </summary>
		protected void ReplaceIfEmpty(Dictionary<string, object> dictionary, string key, string defaultValue)
		{
			if (dictionary.ContainsKey(key) && string.IsNullOrEmpty((string)dictionary[key]))
			{
				dictionary[key] = defaultValue;
			}
		}
		
		/// <summary>
		/// Uses only the properties declared on the runtime type itself, so inherited properties
		/// are left out. Each key is the `DataMember` name when that attribute is present,
		/// otherwise the property name.
		/// </summary>
		protected Dictionary<string, object> GetValuesDictionary<T>(T entity)
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			foreach (PropertyInfo pInfo in entity.GetType().GetTypeInfo().DeclaredProperties)
			{
				// Properties marked `XmlIgnore` are left out of the dictionary entirely.
				if (pInfo.GetCustomAttribute(typeof(XmlIgnoreAttribute)) == null)
				{
					DataMemberAttribute memberAttribute = (DataMemberAttribute)pInfo.GetCustomAttribute(typeof(DataMemberAttribute));
					// `Add` throws if two properties map to the same key.
					values.Add(memberAttribute != null ? memberAttribute.Name : pInfo.Name, pInfo.GetValue(entity));
				}
			}
			return values;
		}
		
		/// <summary>
		/// Rewrites the order info dictionary in place for the header XML: it shortens participant
		/// names, formats dates, turns signature bytes into attachments, fills empty category
		/// labels and values, and adds a deduplicated list of other participants. Signature
		/// attachments are collected in the returned `HeaderInfo`.
		/// </summary>
		protected async Task<HeaderInfo> GetOrderInfoEntryAsync(Dictionary<string, object> orderInfo)
		{
			// Participant numbers are hidden only when the show flag equals `VALUE_FALSE`. The key
			// must exist, or the indexer throws.
			bool hideParticipantNumber = VALUE_FALSE.Equals(orderInfo[KEY_SHOW_PARTICIPANT_NUMBER]);
			XmlEntry orderInfoEntry = new XmlEntry(TAG_ORDER_INFO, orderInfo, new List<XmlEntry>());
			HeaderInfo headerInfo = new HeaderInfo(orderInfoEntry);

			HashSet<string> usedBaksystemIds = new HashSet<string>();
			HashSet<string> usersWithoutId = new HashSet<string>();
			// The main participant is expected as "id - name". The id or name is recorded so the
			// same person is not listed again among the other participants.
			string main = (string)orderInfo[KEY_MAIN_PARTICIPANT_NAME];
			if (!string.IsNullOrEmpty(main))
			{
				int lastIndex = main.LastIndexOf(" - ");
				// For "1234 - Ann", lastIndex is 5, so "1234" is recorded as used and, when
				// hiding, the value becomes "Ann". For " - Ann", lastIndex is 0: there is no id,
				// so "Ann" is recorded and always stored. A value without a separator is left
				// unchanged.
				if (lastIndex > 0)
				{
					string id = main.Substring(0, lastIndex);
					usedBaksystemIds.Add(id);
					if (hideParticipantNumber)
					{
						orderInfo[KEY_MAIN_PARTICIPANT_NAME] = main.Substring(lastIndex + 3);
					}
				}
				else if (lastIndex == 0)
				{
					string user = main.Substring(lastIndex + 3);
					usersWithoutId.Add(user);
					orderInfo[KEY_MAIN_PARTICIPANT_NAME] = user;
				}
			}
			// Both participant strings are removed from the dictionary, so they do not reach the
			// XML as raw text. They come back only as the participant entries built below.
			List<ParticipantItemModel> orderParticipants = _orderManager.GetOrderParticipants((string)RemoveValue(orderInfo, TAG_OTHER_PARTICIPANTS), true);
			orderParticipants.AddRange(_orderManager.GetOrderParticipants((string)RemoveValue(orderInfo, KEY_NEW_PARTICIPANTS), false));

			// translate date format
			orderInfo.Add(KEY_ORDER_DATE, ((DateTime)RemoveValue(orderInfo, KEY_ORDER_DATE)).ToStringOrEmpty("g"));
			// Each date is removed and re-added because `Add` on an existing key throws. The key
			// must hold a boxed `DateTime`, since unboxing the null from a missing key throws. "g"
			// is the general short date and time pattern of the current culture.
			orderInfo.Add(KEY_START_DATE, ((DateTime)RemoveValue(orderInfo, KEY_START_DATE)).ToStringOrEmpty("g"));
			orderInfo.Add(KEY_FINISH_DATE, ((DateTime)RemoveValue(orderInfo, KEY_FINISH_DATE)).ToStringOrEmpty("g"));
			orderInfo.Add(KEY_USER_SIGNATURE_DATE, ((DateTime)RemoveValue(orderInfo, KEY_USER_SIGNATURE_DATE)).ToStringOrEmpty("g"));

			// The signature bytes are replaced by the attachment name, or by an empty string when
			// no file was written.
			ReportAttachment attachment = await CreateFileAttachment((byte[])RemoveValue(orderInfo, KEY_CUSTOMER_SIGNATURE2), FILE_CUSTOMER_SIGNATURE);
			orderInfo.Add(KEY_CUSTOMER_SIGNATURE2, attachment?.Name ?? string.Empty);
			if (attachment != null)
			{
				headerInfo.Attachments.Add(attachment);
			}

			// Removing the grouping lists means the description, hours and material builders,
			// which read these keys, must receive this dictionary before this method runs.
			orderInfo.Remove(KEY_GROUPING1_VALUES);
			orderInfo.Remove(KEY_GROUPING2_VALUES);
			orderInfo.Remove(KEY_GROUPING3_VALUES);

			// Other participants
			// translate from 'String' to 'Entries'
			XmlEntry participantsEntry = new XmlEntry(TAG_OTHER_PARTICIPANTS, new List<XmlEntry>());
			foreach (ParticipantItemModel model in orderParticipants)
			{
				// Participants without a back-office id are deduplicated by name. Those with an id
				// are deduplicated by id, and the sets already hold the main participant.
				if (string.IsNullOrEmpty(model.BackOfficeId))
				{
					if (!usersWithoutId.Contains(model.Name))
					{
						usersWithoutId.Add(model.Name);
						XmlEntry item = new XmlEntry(TAG_PARTICIPANT, model.Name);
						participantsEntry.Subentries.Add(item);
					}
				}
				else
				{
					if (!usedBaksystemIds.Contains(model.BackOfficeId))
					{
						usedBaksystemIds.Add(model.BackOfficeId);
						// Shown as "id - name", or only the name when numbers are hidden. For
						// example, id "42" and name "Bo" give "42 - Bo".
						XmlEntry item = new XmlEntry(TAG_PARTICIPANT, hideParticipantNumber ? model.Name : model.BackOfficeId + " - " + model.Name);
						participantsEntry.Subentries.Add(item);
					}
				}
			}

			// rename label user
			ReplaceIfEmpty(orderInfo, KEY_CATEGORY0_LABEL, SharedStrings.Report_Category0);
			// An empty user-defined category label falls back to the localized default.
			ReplaceIfEmpty(orderInfo, KEY_CATEGORY1_LABEL, SharedStrings.Common_Category);
			ReplaceIfEmpty(orderInfo, KEY_CATEGORY10_LABEL, SharedStrings.Priority);
			ReplaceIfEmpty(orderInfo, KEY_CATEGORY999_LABEL, SharedStrings.Report_Category999);

			// The customer signature date and the user signature bytes are converted only when the
			// customer signature date key is present.
			if (orderInfo.ContainsKey(KEY_CUSTOMER_SIGNATURE_DATE))
			{
				orderInfo.Add(KEY_CUSTOMER_SIGNATURE_DATE, ((DateTime)RemoveValue(orderInfo, KEY_CUSTOMER_SIGNATURE_DATE)).ToStringOrEmpty("g"));
				ReportAttachment attachment2 = await CreateFileAttachment((byte[])RemoveValue(orderInfo, KEY_USER_SIGNATURE2), FILE_USER_SIGNATURE);
				orderInfo.Add(KEY_USER_SIGNATURE2, attachment2?.Name ?? string.Empty);
				if (attachment2 != null)
				{
					headerInfo.Attachments.Add(attachment2);
				}
			}

			// Empty or missing category values are filled from the data provider's missing-value
			// defaults. Without a provider, they stay as they are.
			if (_dataProvider != null)
			{
				MissingOrderReportValues mailMissingValues = _dataProvider.GetMissingValues();
				if (!orderInfo.ContainsKey(KEY_CATEGORY0) || string.IsNullOrEmpty((string)orderInfo[KEY_CATEGORY0]))
				{
					orderInfo[KEY_CATEGORY0] = mailMissingValues.Extra1Category;
				}
				if (!orderInfo.ContainsKey(KEY_CATEGORY1) || string.IsNullOrEmpty((string)orderInfo[KEY_CATEGORY1]))
				{
					orderInfo[KEY_CATEGORY1] = mailMissingValues.DefaultCategory;
				}
				if (!orderInfo.ContainsKey(KEY_CATEGORY10) || string.IsNullOrEmpty((string)orderInfo[KEY_CATEGORY10]))
				{
					orderInfo[KEY_CATEGORY10] = mailMissingValues.PriorityCategory;
				}
				if (!orderInfo.ContainsKey(KEY_CATEGORY999) || string.IsNullOrEmpty((string)orderInfo[KEY_CATEGORY999]))
				{
					orderInfo[KEY_CATEGORY999] = mailMissingValues.Extra2Category;
				}
			}
			// The participants list is attached last, after all the dictionary rewrites above.
			orderInfoEntry.Subentries.Add(participantsEntry);
			return headerInfo;
		}
		
		protected XmlEntry GetDescriptionsEntry(int orderId, Dictionary<string, object> orderInfo)
		{
			List<Dictionary<string, object>> descriptions = _dataProvider.GetDescriptionValues().Select(v => GetValuesDictionary(v)).ToList();
			return GetDescriptionsEntry(descriptions, orderInfo);
		}

		/// <summary>
		/// Mutates each description dictionary. The date moves from the description-date key to the
		/// date key as display text, and each grouping value gets its description. `info` must
		/// still hold the three grouping lists.
		/// </summary>
		protected XmlEntry GetDescriptionsEntry(List<Dictionary<string, object>> descriptions, Dictionary<string, object> info)
		{
			XmlEntry entry = new XmlEntry(TAG_DESCRIPTIONS, new List<XmlEntry>());
			var groupings1 = (List<GroupingValue>)info[KEY_GROUPING1_VALUES];
			var groupings2 = (List<GroupingValue>)info[KEY_GROUPING2_VALUES];
			var groupings3 = (List<GroupingValue>)info[KEY_GROUPING3_VALUES];
			foreach (Dictionary<string, object> desc in descriptions)
			{
				desc.Add(KEY_DATE, DateHelper.GetDateStringWithOptionalYear((DateTime)RemoveValue(desc, KEY_DESCRIPTION_DATE)));
				desc[KEY_GROUPING1] = GetGrouping((string)desc[KEY_GROUPING1], groupings1);
				desc[KEY_GROUPING2] = GetGrouping((string)desc[KEY_GROUPING2], groupings2);
				desc[KEY_GROUPING3] = GetGrouping((string)desc[KEY_GROUPING3], groupings3);
				XmlEntry item = new XmlEntry(TAG_DESCRIPTION, desc);
				entry.Subentries.Add(item);
			}
			return entry;
		}

		/// <summary>
		/// Returns the first grouping whose value equals `value`, formatted with its description.
		/// It returns the value unchanged when the list is null, nothing matches, or the
		/// description is empty. Each grouping's `Value` must be non-null, since `Equals` is called
		/// on it.
		/// </summary>
		private string GetGrouping(string value, List<GroupingValue> groupings)
		{
			if (groupings != null)
			{
				foreach (GroupingValue group in groupings)
				{
					if (group.Value.Equals(value))
					{
						return string.IsNullOrEmpty(group.Description) ? value : string.Format(GROUPING_FORMAT, value, group.Description);
					}
				}
			}
			return value;
		}
		
		/// <summary>
		/// Wraps each grouping dictionary as it is, without reformatting.
		/// </summary>
		protected XmlEntry GetGroupingsEntry(List<Dictionary<string, object>> groupings)
		{
			XmlEntry entry = new XmlEntry(TAG_GROUPINGS, new List<XmlEntry>());
			foreach (Dictionary<string, object> desc in groupings)
			{
				XmlEntry item = new XmlEntry(TAG_GROUPING, desc);
				entry.Subentries.Add(item);
			}
			return entry;
		}
		
		protected OrderContactsInfo GetOrderContacts(int orderId, Dictionary<string, object> orderInfo)
		{
			List<Dictionary<string, object>> contacts = _dataProvider.GetOrderContactsValues().Select(c => GetValuesDictionary(c)).ToList();
			return GetContactsInfo(contacts);
		}

		/// <summary>
		/// Each column flag becomes true if any contact has a non-empty value there. For example,
		/// with three contacts where only one has an email, `emailColumn` is true.
		/// </summary>
		protected OrderContactsInfo GetContactsInfo(List<Dictionary<string, object>> contacts)
		{
			bool roleColumn = false;
			bool telephoneColumn = false;
			bool mobileColumn = false;
			bool emailColumn = false;

			XmlEntry entry = new XmlEntry(TAG_ORDERCONTACTS, new List<XmlEntry>());
			foreach (Dictionary<string, object> contact in contacts)
			{
				// Every contact dictionary must contain all four keys, and their values must be
				// strings or null, or the indexer or cast throws.
				roleColumn |= !string.IsNullOrEmpty((string)contact[KEY_ORDER_CONTACT_ROLE]);
				telephoneColumn |= !string.IsNullOrEmpty((string)contact[KEY_ORDER_CONTACT_TELEPHONE]);
				mobileColumn |= !string.IsNullOrEmpty((string)contact[KEY_ORDER_CONTACT_MOBILE]);
				emailColumn |= !string.IsNullOrEmpty((string)contact[KEY_ORDER_CONTACT_EMAIL]);
				XmlEntry item = new XmlEntry(TAG_ORDERCONTACT, contact);
				entry.Subentries.Add(item);
			}
			return new OrderContactsInfo(entry, roleColumn, telephoneColumn, mobileColumn, emailColumn);
		}
		
		protected HoursAndCostsInfo GetHoursAndCosts(int orderId, Dictionary<string, object> orderInfo)
		{
			List<Dictionary<string, object>> hoursAndCosts = _dataProvider.GetHoursAndCostsValues().Select(v => GetValuesDictionary(v)).ToList();
			return GetHoursAndCosts(hoursAndCosts, orderInfo);
		}

		/// <summary>
		/// Reformats each hours-and-costs row in place. The flag returned with the entry is true
		/// when any row has a non-zero rate.
		/// </summary>
		protected HoursAndCostsInfo GetHoursAndCosts(List<Dictionary<string, object>> hoursAndCosts, Dictionary<string, object> info)
		{
			XmlEntry entry = new XmlEntry(TAG_HOURS_AND_COSTS, new List<XmlEntry>());
			bool hideParticipantNumbers = VALUE_FALSE.Equals(info[KEY_SHOW_PARTICIPANT_NUMBER]);
			var groupings1 = (List<GroupingValue>)info[KEY_GROUPING1_VALUES];
			var groupings2 = (List<GroupingValue>)info[KEY_GROUPING2_VALUES];
			var groupings3 = (List<GroupingValue>)info[KEY_GROUPING3_VALUES];

			bool rate = false;
			foreach (Dictionary<string, object> hourAndCost in hoursAndCosts)
			{
				// The date is re-keyed to display text, and the start and end date-time values
				// move to the time keys as "g" strings.
				hourAndCost.Add(KEY_DATE, DateHelper.GetDateStringWithOptionalYear((DateTime)RemoveValue(hourAndCost, KEY_DATE)));
				hourAndCost.Add(KEY_START_TIME, ((DateTime)RemoveValue(hourAndCost, KEY_START_DATE_TIME)).ToStringOrEmpty("g"));
				hourAndCost.Add(KEY_END_TIME, ((DateTime)RemoveValue(hourAndCost, KEY_END_DATE_TIME)).ToStringOrEmpty("g"));

				// Drops the row's installation fields when they match the order's installation, so
				// only differing installations are shown per row.
				AdjustInstallationInfo(info, hourAndCost);

				if (hideParticipantNumbers)
				{
					string participant = (string)hourAndCost[KEY_EMPLOYEE_NAME];
					// Strips the "id - " prefix when numbers are hidden: "7 - Eva" becomes "Eva".
					// A name without the separator, or one starting with it, is kept as it is. The
					// name must not be null.
					int lastIndex = participant.LastIndexOf(" - ");
					if (lastIndex > 0)
					{
						hourAndCost[KEY_EMPLOYEE_NAME] = participant.Substring(lastIndex + 3);
					}
				}
				double km = (double)hourAndCost[KEY_KM];
				// When a rate is required, km is divided by the rate, unless either is zero. For
				// example, km 150 with rate 2.5 gives 60. The zero check avoids dividing by zero.
				if (VALUE_TRUE.Equals(hourAndCost[KEY_RATE_REQUIRED]))
				{
					double countkm = (double)hourAndCost[KEY_RATE];
					if (km != 0 && countkm != 0)
					{
						km = km / countkm;
					}
				}
				hourAndCost[KEY_KM] = km;
				hourAndCost[KEY_GROUPING1] = GetGrouping((string)hourAndCost[KEY_GROUPING1], groupings1);
				hourAndCost[KEY_GROUPING2] = GetGrouping((string)hourAndCost[KEY_GROUPING2], groupings2);
				hourAndCost[KEY_GROUPING3] = GetGrouping((string)hourAndCost[KEY_GROUPING3], groupings3);
				// The rate value must be a boxed double, or the cast throws.
				rate |= ((double)hourAndCost[KEY_RATE] != 0);
				XmlEntry item = new XmlEntry(TAG_HOUR_AND_COST, hourAndCost);
				entry.Subentries.Add(item);
			}
			return new HoursAndCostsInfo(entry, rate);
		}

		/// <summary>
		/// Removes the installation id, name and back-office id from a row when its installation id
		/// equals the order's. `Equals` on boxed values also compares types, so an int id does not
		/// equal a long one.
		/// </summary>
		private void AdjustInstallationInfo(Dictionary<string, object> orderInfo, Dictionary<string, object> source)
		{
			// The order dictionary must contain the installation id key, or the indexer throws. A
			// null id leaves the row unchanged.
			object installation = orderInfo[KEY_INSTALLATION_ID];
			if (installation != null)
			{
				object desc = source[KEY_INSTALLATION_ID];
				if (desc != null && desc.Equals(installation))
				{
					source.Remove(KEY_INSTALLATION_ID);
					source.Remove(KEY_INSTALLATION_NAME);
					source.Remove(KEY_INSTALLATION_BACKOFFICE_ID);
				}
			}
		}

		/// <summary>
		/// When an installation id is given, only that installation's rows are kept before they
		/// become XML entries.
		/// </summary>
		protected XmlEntry GetOrderInstallationsEntry(int? idSingleInstallation = null)
		{
			List<VReportInstallation> installations = _dataProvider.GetOrderInstallationsValues();
			if (idSingleInstallation != null)
			{
				installations = installations.Where(x => x.InstallationID == idSingleInstallation.Value).ToList();
			}

			List<Dictionary<string, object>> strictlyInstallations = installations.Select(v => GetValuesDictionary(v)).ToList();
			return GetInstallationEntry(strictlyInstallations);
		}

		protected XmlEntry GetInstallationEntry(List<Dictionary<string, object>> installations)
		{
			XmlEntry entry = new XmlEntry(TAG_INSTALLATIONS, new List<XmlEntry>());
			foreach (Dictionary<string, object> strictly in installations)
			{
				XmlEntry item = new XmlEntry(TAG_INSTALLATION, strictly);
				entry.Subentries.Add(item);
			}
			return entry;
		}
		
		protected XmlEntry GetMaterialsEntry(int orderId, Dictionary<string, object> orderInfo)
		{
			List<Dictionary<string, object>> materials = _dataProvider.GetMaterialsValues().Select(v => GetValuesDictionary(v)).ToList();
			return GetMaterialsEntry(materials, orderInfo);
		}
		
		/// <summary>
		/// Adds a net price amount to each material row and reformats its date and groupings.
		/// `info` must hold the default VAT rate as a double and the three grouping lists.
		/// </summary>
		protected XmlEntry GetMaterialsEntry(List<Dictionary<string, object>> materials, Dictionary<string, object> info)
		{
			double orderVatRate = (double)info[KEY_DEFAULT_VAT_RATE];
			var groupings1 = (List<GroupingValue>)info[KEY_GROUPING1_VALUES];
			var groupings2 = (List<GroupingValue>)info[KEY_GROUPING2_VALUES];
			var groupings3 = (List<GroupingValue>)info[KEY_GROUPING3_VALUES];

			XmlEntry entry = new XmlEntry(TAG_MATERIALS, new List<XmlEntry>());
			foreach (Dictionary<string, object> item in materials)
			{
				item.Add(KEY_DATE, DateHelper.GetDateStringWithOptionalYear((DateTime)RemoveValue(item, KEY_DATE)));
				double priceAmount;
				// When the price does not include VAT, the amount is price times quantity.
				if (IntValueFalse == (int)item[KEY_PRICE_INCLUDES_VAT])
				{
					priceAmount = (double)item[KEY_CUSTOMER_PRICE] * (double)item[KEY_AMOUNT];
				}
				else
				{
					// The stored rate is scaled by the coefficient. Two sentinel results are then
					// replaced: the empty value by the default rate, and the negative value by the
					// order's default VAT rate, scaled the same way. The empty check runs first.
					double vatRate = (double)item[KEY_VAT_RATE] / CALC_VAT_RATE_COEFFICIENT;
					vatRate = vatRate == EMPTY_CALC_VAT_RATE ? CALC_VAT_RATE : vatRate;
					vatRate = vatRate == NEGATIVE_CALC_VAT_RATE ? orderVatRate / CALC_VAT_RATE_COEFFICIENT : vatRate;
					// The VAT is taken off before multiplying by quantity. For example, a scaled
					// rate of 0.25, price 125 and quantity 2 give 125 / 1.25 × 2 = 200.
					priceAmount = ((double)item[KEY_CUSTOMER_PRICE] / (1.0 + vatRate)) * (double)item[KEY_AMOUNT];
				}
				item.Add(KEY_PRICE_AMOUNT, priceAmount);
				item[KEY_GROUPING1] = GetGrouping((string)item[KEY_GROUPING1], groupings1);
				item[KEY_GROUPING2] = GetGrouping((string)item[KEY_GROUPING2], groupings2);
				item[KEY_GROUPING3] = GetGrouping((string)item[KEY_GROUPING3], groupings3);
				XmlEntry material = new XmlEntry(TAG_MATERIAL, item);
				entry.Subentries.Add(material);
			}
			return entry;
		}
		
		/// <summary>
		/// Maps each label key to its localized text, with the order number placed into the title.
		/// `Add` throws on a repeated key, so every key constant used here must be distinct.
		/// </summary>
		protected IDictionary<string, object> GetLabelsAttributes(string orderNumber)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add(KEY_REPORT_TITLE, string.Format(SharedStrings.Report_Order, orderNumber));
			dictionary.Add(KEY_CUSTOMER_TITLE, SharedStrings.Report_Customer);
			dictionary.Add(KEY_FROM, SharedStrings.Common_From);
			dictionary.Add(KEY_ORG_NR, SharedStrings.Report_CompanyNumber);
			dictionary.Add(KEY_WORKPLACE, SharedStrings.Report_WorkLocation);
			dictionary.Add(KEY_CONTACT, SharedStrings.Report_Contact);
			dictionary.Add(KEY_START_DATE, SharedStrings.Report_StartDate);
			dictionary.Add(KEY_FINISH_DATE, SharedStrings.Report_FinishDate);
			dictionary.Add(KEY_PARTICIPANTS, SharedStrings.Report_Participants);

			dictionary.Add(KEY_DATE, SharedStrings.Report_Date);
			dictionary.Add(KEY_DESCRIPTION, SharedStrings.Report_Description);
			dictionary.Add(KEY_HOURS_TYPE, SharedStrings.Report_Type);
			dictionary.Add(KEY_HOURS_HOURS, SharedStrings.Report_Hours);
			dictionary.Add(KEY_HOURS_KM, SharedStrings.Common_Km);
			dictionary.Add(KEY_HOURS_NAME, SharedStrings.Report_Name);
			dictionary.Add(KEY_HOURS_TOTAL, SharedStrings.Common_Total);
			dictionary.Add(KEY_HOURS_NOT_SUM, SharedStrings.Report_NotIncludedHours);

			dictionary.Add(KEY_QUANTITY, SharedStrings.Report_Quantity);
			dictionary.Add(KEY_MATERIAL_ITEM_NR, SharedStrings.Report_ArticleNumber);
			dictionary.Add(KEY_MATERIAL_SUPPLIER, SharedStrings.Report_Wholesaler);
			dictionary.Add(KEY_MATERIAL_QUANTITY, SharedStrings.Report_Quantity);
			dictionary.Add(KEY_MATERIAL_PRICE, SharedStrings.Report_Amount);
			dictionary.Add(KEY_MATERIAL_TOTAL, SharedStrings.Report_TotalForMaterial);
			dictionary.Add(KEY_MATERIAL_AGREED_PRICE, SharedStrings.Report_AgreedCustomerPrice);

			dictionary.Add(KEY_RATE, SharedStrings.Report_Rate);
			dictionary.Add(KEY_FIXED_PRICE, SharedStrings.Report_FixedPrice);

			dictionary.Add(KEY_CUSTOMER_SIGNATURE, SharedStrings.Report_CustomerSignature);
			dictionary.Add(KEY_USER_SIGNATURE, SharedStrings.Report_UserSignature);

			// used in order installation
			dictionary.Add(KEY_START_TIME_LABEL, SharedStrings.Report_Start);
			dictionary.Add(KEY_END_TIME_LABEL, SharedStrings.Report_Finish);
			dictionary.Add(KEY_ONGOING_ACTIVITY, SharedStrings.Report_OngoingActivityStarted);
			dictionary.Add(KEY_EQUIPMENT_LABEL, SharedStrings.Report_SiteEquipment);
			dictionary.Add(KEY_MANUFACTURER_LABEL, SharedStrings.Report_Manufacturer);
			dictionary.Add(KEY_MODEL_LABEL, SharedStrings.Report_Model);
			dictionary.Add(KEY_SERIAL_NUMBER_LABEL, SharedStrings.Report_SerialNumber);
			dictionary.Add(KEY_PLACED_LABEL, SharedStrings.Report_Placed);
			dictionary.Add(KEY_SERVES_LABEL, SharedStrings.Report_EquipmentServes);
			dictionary.Add(KEY_CONTACTS, SharedStrings.Report_Contacts);

			// used in order contacts
			dictionary.Add(KEY_CONTACT_NAME, SharedStrings.Report_Name);
			dictionary.Add(KEY_CONTACT_ROLE, SharedStrings.Report_Role);
			dictionary.Add(KEY_CONTACT_TELEPHONE, SharedStrings.Report_Telephone);
			dictionary.Add(KEY_CONTACT_MOBILE, SharedStrings.Report_Mobile);
			dictionary.Add(KEY_CONTACT_EMAIL, SharedStrings.Report_Email);

			return dictionary;
		}
		
		protected Dictionary<string, object> GetValueFromXml(string reportSourceFilePath, string tagName)
		{
			return null;
		}
		
		protected List<Dictionary<string, object>> GetValuesFromXml(string reportSourceFilePath, string tagName)
		{
			return null;
		}
		
		/// <summary>
		/// Returns one recipient per order contact that has an email. An order id of 0 gives an
		/// empty list. Subclasses can override this method.
		/// </summary>
		public virtual IEnumerable<EmailRecipient> GetEmailRecipients(int orderId)
		{
			List<EmailRecipient> recipients = new List<EmailRecipient>();
			if (orderId != 0)
			{
				List<ContactModel> contacts = _orderManager.GetOrderContacts(orderId);
				foreach (ContactModel contact in contacts)
				{
					if (!string.IsNullOrEmpty(contact.Email))
					{
						recipients.Add(new EmailRecipient(contact.Email, contact.Name));
					}
				}
			}
			return recipients;
		}
		
		/// <summary>
		/// Uses the name taken from the path, or `fileName` when that is empty. It then replaces
		/// each of `# \ / : * ? " &lt; &gt; | %` with an underscore, so "a:b?.pdf" becomes
		/// "a_b_.pdf".
		/// </summary>
		protected string GetFileName(string fileName, string filePath)
		{
			string name = FileHelper.GetFileName(filePath, true);
			if (string.IsNullOrEmpty(name))
			{
				name = fileName;
			}
			return name.Replace("#", "_").Replace("\\", "_").Replace("/", "_").Replace(":", "_").Replace("*", "_").Replace("?", "_").Replace("\"", "_").Replace("<", "_").Replace(">", "_").Replace("|", "_").Replace("%", "_");
		}
	}

}

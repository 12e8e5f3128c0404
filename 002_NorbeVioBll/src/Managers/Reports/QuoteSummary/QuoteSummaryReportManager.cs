/*
 * Builds the XML data document for a quote summary report. GenerateReportXmlAsync reads the quote
 * header from the summary repository and loads the quote's terms-of-payment HTML. Unless those are
 * already the general terms, it appends the general terms too. It then turns description,
 * hours-and-costs, material, installation and grouping rows into XML entries through base-class
 * helpers. Localized labels and a settings entry are added; the settings entry carries display
 * flags, the stylesheet plus the terms CSS, the logo name and employee details. The whole tree is
 * then serialized with CreateXml. GetTermsOfPaymentInfo uses the two regex fields to split stored
 * HTML into its style and body content.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Reporting;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Helpers.Xml;
using NorbeVio.Core.Logging;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace NorbeVio.Bll.Managers.Reports.QuoteSummary
{
    public class QuoteSummaryReportManager : BaseReportManager<QuoteSummaryReportParameters>
    {
        private static readonly string FileNamePrefix = "quote_summary";
        private static readonly string ShortFileNamePrefix = "QS";

        private static readonly string AssetXsltFileName = "quote_summary_report.xslt";
        private static readonly string AssetCssFileName = "quote_summary_style.css";

        private static readonly int ONLY_GENERAL_TERMS_ID = 1; // Reserved; terms of payment with these ids always contains text only for general terms

        private readonly IReportQuoteSummaryRepository _reportQuoteSummaryRepository;
        private readonly ITerminologyManager _terminologyManager;
        private readonly IQuoteOrderManager _quoteOrderManager;
        private readonly IEmployeeManager _employeeManager;
        /// <summary>
        /// IgnoreCase accepts tags in any case, and Singleline lets the capture run across line
        /// breaks. The greedy group spans from the first opening style tag to the last closing one.
        /// For example, "&lt;STYLE type=x&gt;p{}&lt;/style &gt;" captures "p{}".
        /// </summary>
        private Regex cssRegex = new Regex(@"<[ ]*style[^>]*>(.*)</[ ]*style[ ]*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        /// <summary>
        /// Works the same way for the body element. Group 1 is everything between the opening body
        /// tag and the last closing body tag.
        /// </summary>
        private Regex bodyRegex = new Regex(@"<[ ]*body[^>]*>(.*)</[ ]*body[ ]*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        public QuoteSummaryReportManager(
            IOrderManager orderManager,
            ISettingsManager settingsManager,
            IFileRepository fileRepository,
            IOrderReportDataProvider dataProvider,
            IReportQuoteSummaryRepository reportQuoteSummaryRepository,
            ITerminologyManager terminologyManager,
            IQuoteOrderManager quoteOrderManager,
            IEmployeeManager employeeManager) : base(orderManager, settingsManager, fileRepository, dataProvider)
        {
            _reportQuoteSummaryRepository = reportQuoteSummaryRepository;
            _terminologyManager = terminologyManager;
            _quoteOrderManager = quoteOrderManager;
            _employeeManager = employeeManager;
        }

        public override async Task<ReportData> GenerateReportXmlAsync(QuoteSummaryReportParameters parameters, int typeId, bool xsltFromFile)
        {
            // Header values for the quote become a key/value dictionary. The unboxing casts below
            // need the stored values to be exactly double, string and int, and a missing key
            // throws KeyNotFoundException.
            Dictionary<string, object> quoteInfo = GetValuesDictionary<VReportQuoteSummary>(_reportQuoteSummaryRepository.GetHeaderValues(parameters.QuoteId));

            double defaultVatRate = (double)quoteInfo[KEY_DEFAULT_VAT_RATE];
            string quoteNumber = (string)quoteInfo[KEY_DISPLAY_QUOTE_NUMBER];

            TermsOfPaymentInfo termsOfPaymentInfo = new TermsOfPaymentInfo();
            int termsOfPaymentId = (int)quoteInfo[KEY_TERMS_OF_PAYMENT_ID];
            termsOfPaymentInfo = GetTermsOfPaymentInfo(termsOfPaymentId);

            // The quote's own terms come first, with the general terms appended after them. When
            // the quote already uses the general-terms id, they are loaded only once, so their
            // text is not duplicated.
            if (termsOfPaymentId != ONLY_GENERAL_TERMS_ID)
            {
                termsOfPaymentInfo.AddTermsOfPayment(GetTermsOfPaymentInfo(ONLY_GENERAL_TERMS_ID));
            }

            // A non-empty CSS block gets a leading newline, so that it starts on its own line when
            // appended to the stylesheet in the settings entry. Empty CSS stays empty.
            termsOfPaymentInfo.CssStyle = string.IsNullOrEmpty(termsOfPaymentInfo.CssStyle) ? string.Empty : Environment.NewLine + termsOfPaymentInfo.CssStyle;

            // A quote with an empty terms-of-payment text shows the localized "only general terms"
            // wording instead. A missing key is left alone.
            if (quoteInfo.ContainsKey(KEY_TERMS_OF_PAYMENT) && string.IsNullOrEmpty((string)quoteInfo[KEY_TERMS_OF_PAYMENT]))
            {
                quoteInfo[KEY_TERMS_OF_PAYMENT] = SharedStrings.QuoteInfo_OnlyGeneralTerms;
            }

            // The argument runs first and takes the DateTime out through RemoveValue. That lets
            // Add re-insert the same key without a duplicate-key exception, now holding the
            // short-date string.
            quoteInfo.Add(KEY_VALID_UNTIL, ((DateTime)RemoveValue(quoteInfo, KEY_VALID_UNTIL)).ToString("d"));
            // Each repository row is turned into its own dictionary before the section helper
            // builds the XML entry. The header dictionary is passed along for shared values.
            XmlEntry descriptionsEntry = GetDescriptionsEntry(_reportQuoteSummaryRepository.GetDescriptionValues(parameters.QuoteId).Select(v => GetValuesDictionary(v)).ToList(), quoteInfo);
            HoursAndCostsInfo hoursAndCosts = GetHoursAndCosts((_reportQuoteSummaryRepository.GetHoursAndCostsValues(parameters.QuoteId)).Select(v => GetValuesDictionary(v)).ToList(), quoteInfo);
            XmlEntry hoursAndCostsEntry = hoursAndCosts.HoursAndCostsEntry;
            XmlEntry materialsEntry = GetMaterialsEntry((_reportQuoteSummaryRepository.GetMaterialsValues(parameters.QuoteId)).Select(v => GetValuesDictionary(v)).ToList(), quoteInfo);
            XmlEntry installationEntry = GetInstallationEntry(_reportQuoteSummaryRepository.GetQuoteInstallationsValues(parameters.QuoteId).Select(v => GetValuesDictionary(v)).ToList());
            // Grouping prices come from the quote model rather than from the summary repository.
            XmlEntry groupingsEntry = GetQuoteGroupings(parameters.QuoteId);

            string groupingsHeader = _terminologyManager.GetGroupingsHeader(null);

            IDictionary<string, object> labelsAttributes = GetLabelsAttributes(quoteNumber);

            // The title is assigned through the indexer because GetLabelsAttributes may already
            // hold that key. The Add calls below throw ArgumentException if it already holds any
            // of theirs.
            labelsAttributes[KEY_REPORT_TITLE] = string.Format(SharedStrings.Report_Quote, quoteNumber);
            labelsAttributes.Add(KEY_PRICE, SharedStrings.QuoteInfo_Price);
            labelsAttributes.Add(KEY_SUM, SharedStrings.Report_Sum);
            labelsAttributes.Add(KEY_ACCEPTED, SharedStrings.Report_Accepted);
            labelsAttributes.Add(KEY_HOURS_AND_COSTS_TOTAL, SharedStrings.Report_TotalForHoursAndCosts);
            labelsAttributes.Add(KEY_QUOTE_TOTAL, SharedStrings.Report_GrandTotal);
            labelsAttributes.Add(KEY_QUOTE_VAT, SharedStrings.Report_PlusVAT);
            labelsAttributes.Add(KEY_QUOTE_TOTAL_INCLUDING_VAT, SharedStrings.Report_GrandTotalIncludingVAT);
            labelsAttributes.Add(KEY_FIXED_PRICE_INCLUDING_VAT, SharedStrings.Report_FixedPriceIncludingVAT);
            labelsAttributes.Add(KEY_GROUPINGS, groupingsHeader);
            labelsAttributes.Add(KEY_GROUPINGS_TOTAL, string.Format(SharedStrings.Report_TotalFor, groupingsHeader));
            labelsAttributes.Add(KEY_DEPARTMENT_LABEL, SharedStrings.Report_DepartmentShort);
            labelsAttributes.Add(KEY_OUR_REFERENCE_LABEL, SharedStrings.Report_OurReferenceShort);
            labelsAttributes.Add(KEY_DISCOUNT, SharedStrings.Report_Discount);
            labelsAttributes.Add(KEY_MARKUP, SharedStrings.Report_Markup);
            // Uses the indexer, so a defect-description label already present is overwritten
            // rather than causing an exception.
            labelsAttributes[KEY_DEFECT_DESCRIPTION] = SharedStrings.Report_CustomerDefectDescription;
            labelsAttributes.Add(KEY_VALID_UNTIL_LABEL, SharedStrings.QuoteInfo_ValidUntil);

            XmlEntry labelsEntry = new XmlEntry(TAG_LABELS, labelsAttributes);

            Dictionary<string, object> settingsAttributes = new Dictionary<string, object>();
            // The stylesheet for this price option is followed by any CSS taken from the
            // terms-of-payment HTML.
            settingsAttributes.Add(KEY_STYLE, GetStylesheet(typeId) + termsOfPaymentInfo.CssStyle);
            
            Settings settings = _settingsManager.GetSettings();
            SettingsLocal settingsLocal = _settingsManager.GetSettingsLocal();

            // The logo attachment's name goes into the settings, and the attachment itself is
            // added to the result at the end.
            var logoAttachment = await GetLogoAsync();
            settingsAttributes.Add(KEY_LOGO, logoAttachment.Name);
            // These boolean options are stored as 1 or 0. The salary-code and employee-number
            // flags below are passed through as they are.
            settingsAttributes.Add(KEY_SHOW_SUPPLIERS, settingsLocal.OrderSummaryFieldWholesaler ? 1 : 0);
            settingsAttributes.Add(KEY_SHOW_ITEM_NUMBER, settingsLocal.OrderSummaryFieldArticleNumber ? 1 : 0);
            settingsAttributes.Add(KEY_SHOW_START_FINISH, settingsLocal.OrderSummaryFieldStartFinishDate ? 1 : 0);
            settingsAttributes.Add(KEY_SHOW_TOTALS, settingsLocal.OrderSummaryFieldTotal ? 1 : 0);
            settingsAttributes.Add(KEY_SHOW_SALARY_CODE, settingsLocal.VisLonnNr);
            settingsAttributes.Add(KEY_SHOW_EMPLOYEE_NO, settingsLocal.VisAnsNr);
            settingsAttributes.Add(KEY_DEFAULT_VAT_RATE, defaultVatRate);
            settingsAttributes.Add(KEY_SHOW_HEADER, parameters.ShowHeader);
            settingsAttributes.Add(KEY_HOURS_MINUTE_INPUT, settings.HoursMinutesInput);
            settingsAttributes.Add(KEY_DECIMAL_SEPARATOR, NumberHelper.GetDecimalSeparator());
            settingsAttributes.Add(KEY_SHOW_EQUIPMENT_NUMBER, settings.DisplayEquipmentNumber);
            // typeId doubles as the price option. The same value selects the stylesheet and the
            // available images.
            settingsAttributes.Add(KEY_PRICE_OPTION, typeId);
            settingsAttributes.Add(KEY_TERMS_OF_PAYMENT_HTML, termsOfPaymentInfo.TermsOfPaymentBody);
            Employee employee = _employeeManager.GetEmployeeById(settings.IdAns);
            // Falls back to the localized "unknown" text for both department and machine owner
            // when no employee matches IdAns.
            settingsAttributes.Add(KEY_DEPARTMENT, employee != null ? employee.DepartmentName : SharedStrings.Unknown);
            settingsAttributes.Add(KEY_MACHINE_OWNER, employee != null ? employee.Name : SharedStrings.Unknown);
            XmlEntry settingsEntry = new XmlEntry(TAG_SETTINGS, settingsAttributes);

            var availableImages = AddAvailableImages(settingsEntry, typeId);

            // The header, the sections, the labels and the settings are appended as children in
            // this order under the document element.
            XmlEntry documentEntry = new XmlEntry(TAG_DOCUMENT, new List<XmlEntry>());
            var headerInfo = await GetOrderInfoEntryAsync(quoteInfo);
            documentEntry.Subentries.Add(headerInfo.OrderHeaderEntry);
            documentEntry.Subentries.Add(descriptionsEntry);
            documentEntry.Subentries.Add(hoursAndCostsEntry);
            documentEntry.Subentries.Add(materialsEntry);
            documentEntry.Subentries.Add(installationEntry);
            documentEntry.Subentries.Add(groupingsEntry);
            documentEntry.Subentries.Add(labelsEntry);
            documentEntry.Subentries.Add(settingsEntry);

            ReportData result = new ReportData(CreateXml(documentEntry));

            // The result carries the XML together with the image list, the logo and any
            // attachments the header entry produced.
            result.AvailableImages.AddRange(availableImages);
            result.Attachments.Add(logoAttachment);
            result.Attachments.AddRange(headerInfo.Attachments);
            return result;
        }

        /// <summary>
        /// Picks the grouping list chosen for pricing. Any other GroupingForPricing value leaves
        /// the list null, and then GetGroupingsEntry receives an empty row list.
        /// </summary>
        private XmlEntry GetQuoteGroupings(int quoteId)
        {
            QuoteOrderModel quote = _quoteOrderManager.GetQuoteOrder(quoteId);
            IReadOnlyCollection<GroupingValue> groupings = null;

            switch (quote.GroupingForPricing)
            {
                case QuoteOrderGrouping.Grouping1:
                    groupings = quote.Grouping1List;
                    break;
                case QuoteOrderGrouping.Grouping2:
                    groupings = quote.Grouping2List;
                    break;
                case QuoteOrderGrouping.Grouping3:
                    groupings = quote.Grouping3List;
                    break;
                default:
                    break;
            }

            List<Dictionary<string, object>> data = new List<Dictionary<string, object>>();
            if (groupings != null && groupings.Count > 0)
            {
                foreach (var grouping in groupings)
                {
                    // One row per grouping, holding its value, parent, description and fixed
                    // price.
                    var attr = new Dictionary<string, object>();
                    attr.Add(TAG_VALUE, grouping.Value);
                    attr.Add(TAG_PARENT, grouping.Parent);
                    attr.Add(TAG_DESCRIPTION, grouping.Description);
                    attr.Add(TAG_PRICE, grouping.FixedPrice);
                    data.Add(attr);
                }
            }

            return GetGroupingsEntry(data);
        }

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

        /// <summary>
        /// Never throws: any failure in the lookup, in UTF-8 decoding or in regex work is logged as
        /// a warning, and the empty default info is returned. Content without a body element also
        /// leaves TermsOfPaymentBody empty.
        /// </summary>
        private TermsOfPaymentInfo GetTermsOfPaymentInfo(int termsOfPaymentId)
        {
            var termsOfPaymentInfo = new TermsOfPaymentInfo();
            try
            {
                QuoteOrderTermsOfPayment termsOfPayment = _quoteOrderManager.GetTermsOfPayment(termsOfPaymentId);
                if (termsOfPayment != null)
                {
                    var termsOfPaymentText = Encoding.UTF8.GetString(termsOfPayment.Content);
                    var cssMatch = cssRegex.Match(termsOfPaymentText);
                    if (cssMatch.Success)
                    {
                        termsOfPaymentInfo.CssStyle = cssMatch.Groups[1].Value.Trim();
                        // The style block is removed before the body is searched, so the style
                        // element cannot end up inside the extracted body text.
                        termsOfPaymentText = cssRegex.Replace(termsOfPaymentText, string.Empty);
                    }
                    var bodyMatch = bodyRegex.Match(termsOfPaymentText);
                    if (bodyMatch.Success)
                    {
                        termsOfPaymentInfo.TermsOfPaymentBody = bodyMatch.Groups[1].Value.Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Warning("Wrong terms of payment id or content", ex);
            }
            return termsOfPaymentInfo;
        }

        /// <summary>
        /// Holds the CSS and body HTML for one set of terms. Both default to empty strings, so
        /// concatenation never meets null.
        /// </summary>
        private class TermsOfPaymentInfo
        {
            public string CssStyle { get; set; } = string.Empty;
            public string TermsOfPaymentBody { get; set; } = string.Empty;

            /// <summary>
            /// Appends another set's CSS and body, joined by a newline and skipping empty parts.
            /// For example, body "A" plus "B" becomes "A", a newline, then "B", while "" plus "B"
            /// is just "B".
            /// </summary>
            public void AddTermsOfPayment(TermsOfPaymentInfo terms)
            {
                if (terms != null)
                {
                    if (!string.IsNullOrEmpty(terms.CssStyle))
                    {
                        CssStyle = string.IsNullOrEmpty(CssStyle) ? terms.CssStyle : CssStyle + Environment.NewLine + terms.CssStyle;
                    }

                    if (!string.IsNullOrEmpty(terms.TermsOfPaymentBody))
                    {
                        TermsOfPaymentBody = string.IsNullOrEmpty(TermsOfPaymentBody) ? terms.TermsOfPaymentBody : TermsOfPaymentBody + Environment.NewLine + terms.TermsOfPaymentBody;
                    }
                }
            }
        }
    }
}

/*
 * Builds the XML for an hours summary report. It queries per-row hours and per-employee totals for
 * the chosen date range, employees and order, and groups both by employee id. It then rewrites
 * each row's travel-log, rate and date fields into display strings and wraps the result with
 * localized captions and settings under one document element. The four Get…Name overrides return
 * the file-name prefixes and the XSLT and CSS asset names that belong to this report. GetDateRange
 * separately turns a preset period into a concrete date range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Helpers;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Core.Helpers.Xml;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Reporting;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Managers.Reports.HoursSummary
{
    public class HoursSummaryReportManager : BaseReportManager<HoursSummaryReportParameters>
    {
        private static readonly string FileNamePrefix = "hours_summary";
        private static readonly string ShortFileNamePrefix = "HS";

        private static readonly string AssetXsltFileName = "hours_summary_report.xslt";
        private static readonly string AssetCssFileName = "hours_summary_style.css";

        private readonly IReportHoursSummaryRepository _reportHoursSummaryRepository;

        public HoursSummaryReportManager(
            IOrderManager orderManager, 
            ISettingsManager settingsManager,
            IFileRepository fileRepository,
            IReportHoursSummaryRepository reportHoursSummaryRepository,
            IOrderReportDataProvider dataProvider) :
            base(orderManager, settingsManager, fileRepository, dataProvider)
        {
            _reportHoursSummaryRepository = reportHoursSummaryRepository;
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

        public override string GetCssAssetName()
        {
            return AssetCssFileName;
        }

        /// <summary>
        /// Runs synchronously and returns an already completed task. Every summary and totals row
        /// must carry the id of a selected employee, because rows are placed through the dictionary
        /// indexer, which throws KeyNotFoundException for an unknown id. A selected employee id
        /// that appears twice makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public override Task<ReportData> GenerateReportXmlAsync(
            HoursSummaryReportParameters parameters, int typeId, bool customXslt)
        {
            var hoursSummary = GetHoursSummary(parameters);
            var hoursSummaryTotals = GetHoursSummaryTotals(parameters);

            #region Prepare XML entries
            // Keyed by employee id so that rows from both queries can be attached to their
            // employee in one pass each.
            var employees = new Dictionary<int, EmployeeEntry>();
            foreach (var selectedEmployee in parameters.Employees)
            {
                employees.Add(selectedEmployee.Id, new EmployeeEntry(selectedEmployee));
            }

            foreach (var orderMateriel in hoursSummary)
            {
                var employeeId = (int) orderMateriel[KeyEmployeeId];
                employees[employeeId].HoursSummary.Add(orderMateriel);
            }

            foreach (var orderMateriel in hoursSummaryTotals)
            {
                var employeeId = (int) orderMateriel[KeyEmployeeId];
                // One totals row per employee is expected; a later row for the same id replaces an
                // earlier one.
                employees[employeeId].HoursSummaryTotals = orderMateriel;
            }

            var employeesEntry = new XmlEntry(TagEmployeeList, new List<XmlEntry>());
            var showRates = false;
            var showRejectReasons = false;
            // Walks the selection again rather than the dictionary, so employees appear in the XML
            // in selection order. Employees without any summary rows are left out entirely, totals
            // included.
            foreach (var selectedEmployee in parameters.Employees)
            {
                var employee = employees[selectedEmployee.Id];
                if (employee.HoursSummary.Count == 0)
                {
                    continue;
                }
                var hoursSummaryList = new XmlEntry(TagHoursSummaryList, new List<XmlEntry>());
                foreach (var dataItem in employee.HoursSummary)
                {
                    // Each travel-log field is replaced by a localized caption, or by an empty
                    // string when the value is null, empty or zero. Dictionary.Add throws on an
                    // existing key, so the target keys must not already be present in the row.
                    dataItem.Add(KeyPurpose, GetLabel(GetString(RemoveValue(dataItem, KeyTravelLogPurpose)), SharedStrings.Report_Purpose));
                    dataItem.Add(KeyFromLabel, GetLabel(GetString(RemoveValue(dataItem, KeyTravelLogFrom)), SharedStrings.Report_From));
                    dataItem.Add(KeyTo, GetLabel(GetString(RemoveValue(dataItem, KeyTravelLogTo)), SharedStrings.Report_To));
                    // These casts unbox, so the passenger value must be stored exactly as an int,
                    // and the kilometre values below exactly as double. A null in any of these
                    // columns would throw on the cast.
                    dataItem.Add(KeyNoOfPassengers, GetLabel((int)RemoveValue(dataItem, KEY_TRAVEL_LOG_PASSENGERS), SharedStrings.Report_NumberOfPassengers));
                    // Trailer kilometres fill format slot {0} and the comment fills {1}. Both
                    // source keys are removed afterwards, so only the combined text reaches the
                    // XML.
                    dataItem.Add(KEY_TRAILER_INFO, GetLabel((double)dataItem[KEY_TRAVEL_LOG_TRAILER_KM], GetString(dataItem[KEY_TRAVEL_LOG_COMMENT]), SharedStrings.Report_Trailer));
                    dataItem.Remove(KEY_TRAVEL_LOG_TRAILER_KM);
                    dataItem.Remove(KEY_TRAVEL_LOG_COMMENT);
                    dataItem.Add(KEY_BAD_ROAD, GetLabel((double)dataItem[KEY_TRAVEL_LOG_BAD_ROAD_KM], SharedStrings.Report_DrivingOnBadRoad));
                    dataItem.Remove(KEY_TRAVEL_LOG_BAD_ROAD_KM);
                    dataItem.Add(KEY_EXTRA_INFO_LABEL, GetLabel(GetString(dataItem[KEY_TRAVEL_LOG_INFO]), SharedStrings.Report_ExtraInformation));
                    dataItem.Remove(KEY_TRAVEL_LOG_INFO);
                    // The flags accumulate over every row of every employee. A single non-zero
                    // rate or non-empty reject reason anywhere turns that column on for the whole
                    // report.
                    showRates |= (double)dataItem[KEY_RATE] != 0;
                    showRejectReasons |= !string.IsNullOrEmpty((string)dataItem[KEY_REJECT_REASON]);
                    // Format date and time
                    dataItem.Add(KEY_DATE, ((DateTime)RemoveValue(dataItem, KEY_DATE)).ToStringOrEmpty("d"));
                    // Start and end use the "g" pattern, which is short date plus short time in
                    // the current culture, while the date uses "d". The raw DateTime keys are
                    // replaced by formatted strings.
                    dataItem.Add(KEY_START_TIME, ((DateTime)RemoveValue(dataItem, KEY_START_DATE_TIME)).ToStringOrEmpty("g"));
                    dataItem.Add(KEY_END_TIME, ((DateTime)RemoveValue(dataItem, KEY_END_DATE_TIME)).ToStringOrEmpty("g"));
                    var dataItemEntry = new XmlEntry(TAG_HOURS_SUMMARY_ITEM, dataItem);
                    hoursSummaryList.Subentries.Add(dataItemEntry);
                }

                // Employee identity goes into element attributes. Totals are added as the first
                // child, ahead of the row list.
                var employeeAttributes = new Dictionary<string, object>
                {
                    { KEY_EMPLOYEE_NAME, employee.Employee.Name },
                    { KEY_EMPLOYEE_ID, employee.Employee.Id },
                    { KEY_EMPLOYEE_BACK_OFFICE_ID, employee.Employee.BackOfficeId }
                };
                var employeeEntry = new XmlEntry(TAG_EMPLOYEE_ITEM, employeeAttributes, new List<XmlEntry>());
                var totalsEntry = new XmlEntry(TAG_TOTALS, employee.HoursSummaryTotals);
                employeeEntry.Subentries.Add(totalsEntry);
                employeeEntry.Subentries.Add(hoursSummaryList);
                employeesEntry.Subentries.Add(employeeEntry);
            }

            // Holds the values the stylesheet reads: localized captions, the formatted period
            // bounds, display switches from the settings and the two column flags computed above.
            // It also carries the caller's grouping captions, the stylesheet for typeId and the
            // number-entry settings.
            var labels = new Dictionary<string, object>
            {
                { KEY_HOURS_SUMMARY, SharedStrings.Report_HoursSummary },
                { KEY_PERIOD, SharedStrings.Report_Period },
                { KEY_DATE_FROM, parameters.Range.From.ToStringOrEmpty("d") },
                { KEY_DATE_TO, parameters.Range.To.ToStringOrEmpty("d") },
                { KEY_SHOW_SALARY_CODE, _settingsManager.GetSettingsLocal().VisLonnNr },
                { KEY_SHOW_EMPLOYEE_NO, _settingsManager.GetSettingsLocal().VisAnsNr },
                { KEY_DATE_LABEL, SharedStrings.Report_Date },
                { KEY_ORDER_CUSTOMER, SharedStrings.Report_OrderCustomer },
                { KEY_COST_ELEMENT, SharedStrings.Report_CostElement },
                { KEY_HOURS_LABEL, SharedStrings.Report_Hours },
                { KEY_RATE_LABEL, SharedStrings.Report_Rate },
                { KEY_TOTAL, SharedStrings.Report_Total },
                { KEY_KM_MILES, SharedStrings.Report_Km },
                { KEY_REJECT_REASON_LABEL, SharedStrings.Report_RejectReason },
                { KEY_SALARY_CODE_TOTAL_LABEL, SharedStrings.Report_Totals },
                { KEY_NOT_INCLUDED, SharedStrings.Report_NotIncludedHours },
                { KEY_START_TIME_LABEL, SharedStrings.Report_Start },
                { KEY_END_TIME_LABEL, SharedStrings.Report_Finish },
                { KEY_SHOW_RATE, showRates },
                { KEY_SHOW_REJECTREASON, showRejectReasons },
                { KEY_GROUPING1_LABEL, parameters.Groupings1Label },
                { KEY_GROUPING2_LABEL, parameters.Groupings2Label },
                { KEY_GROUPING3_LABEL, parameters.Groupings3Label },
                { KEY_STYLE, GetStylesheet(typeId) },
                { KEY_HOURS_MINUTE_INPUT, _settingsManager.GetSettings().HoursMinutesInput },
                { KEY_DECIMAL_SEPARATOR, NumberHelper.GetDecimalSeparator() },
            };
            var settingsEntry = new XmlEntry(TAG_SETTINGS, labels);
            #endregion

            // Called with settingsEntry before that entry is attached to the document. The
            // returned images travel in ReportData alongside the XML.
            var availableImages = AddAvailableImages(settingsEntry, typeId);

            // Settings precede the employee list inside the document element.
            var headerEntry = new XmlEntry(TAG_DOCUMENT, new List<XmlEntry>());
            headerEntry.Subentries.Add(settingsEntry);
            headerEntry.Subentries.Add(employeesEntry);

            var reportData = new ReportData(CreateXml(headerEntry));
            reportData.AvailableImages.AddRange(availableImages);

            return Task.FromResult(reportData);
        }

        /// <summary>
        /// Each repository result is converted by GetValuesDictionary into a key/value dictionary,
        /// so the report loop can remove and add keys per row.
        /// </summary>
        private List<Dictionary<string, object>> GetHoursSummary(HoursSummaryReportParameters parameters)
        {
            return _reportHoursSummaryRepository.GetSummary(parameters.Range.From, parameters.Range.To, parameters.GetEmployeeIds(), parameters.OrderId)
                .Select(v => GetValuesDictionary(v))
                .ToList();
        }

        /// <summary>
        /// Uses the same filter as GetHoursSummary but runs a separate query that returns the
        /// totals rows.
        /// </summary>
        private List<Dictionary<string, object>> GetHoursSummaryTotals(HoursSummaryReportParameters parameters)
        {
            return _reportHoursSummaryRepository.GetTotals(parameters.Range.From, parameters.Range.To, parameters.GetEmployeeIds(), parameters.OrderId)
                .Select(v => GetValuesDictionary(v))
                .ToList();
        }

        /// <summary>
        /// Null or empty text yields an empty string instead of a caption with nothing in it;
        /// otherwise the value fills {0} of the localized format.
        /// </summary>
        private string GetLabel(string value, string label)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            return string.Format(label, value);
        }

        /// <summary>
        /// Zero counts as absent. A passenger count of 0 gives an empty string, while 3 gives the
        /// format with 3 in {0}.
        /// </summary>
        private string GetLabel(int? value, string label)
        {
            if (value.HasValue && value.Value != 0)
            {
                return string.Format(label, value);
            }
            return string.Empty;
        }

        private string GetLabel(double? value, string label)
        {
            if (value.HasValue && value.Value != 0)
            {
                return string.Format(label, value);
            }
            return string.Empty;
        }

        /// <summary>
        /// The value fills {0} and the parameter fills {1}. The parameter is dropped whenever the
        /// value is null or zero, so a trailer comment without trailer kilometres produces no text.
        /// </summary>
        private string GetLabel(double? value, string parameter, string label)
        {
            if (value.HasValue && value.Value != 0)
            {
                return string.Format(label, value, parameter);
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns a default-constructed DateRange for any period not handled in the switch.
        /// </summary>
        public static DateRange GetDateRange(HoursSummaryReportPeriod period)
        {
            var result = new DateRange();
            switch (period)
            {
                case HoursSummaryReportPeriod.Today:
                    result.From = DateTime.Today;
                    // Covers today from midnight up to the end-of-day time given by
                    // GetEndOfDayTime.
                    result.To = result.From.GetEndOfDayTime();
                    break;
                case HoursSummaryReportPeriod.ThisWeek:
                    result = DateHelper.GetThisWeek();
                    break;
                case HoursSummaryReportPeriod.PreviousWeek:
                    result = DateHelper.GetPreviousWeek();
                    break;
                case HoursSummaryReportPeriod.LastTwoWeeks:
                    result = DateHelper.GetLastWeeksRange(2);
                    break;
                case HoursSummaryReportPeriod.LastFourWeeks:
                    result = DateHelper.GetLastWeeksRange(4);
                    break;
                case HoursSummaryReportPeriod.Selection:
                    // Selection starts with the same range as a one-week preset, using
                    // GetLastWeeksRange with a count of 1.
                    result = DateHelper.GetLastWeeksRange(1);
                    break;
            }
            return result;
        }
    }
}

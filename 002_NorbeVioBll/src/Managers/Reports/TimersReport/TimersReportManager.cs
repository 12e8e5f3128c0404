/*
 * Builds the XML for the timers report. It loads the time registrations in the parameter range and
 * groups them by formatted start date. Each registration becomes an entry carrying its type, time
 * text, salary code, order number and customer name, while per-type durations are summed per day
 * and across all days. The document holds a settings entry followed by the day list. Seven icon
 * images from assets are attached, and the overall totals become the info bar strings of the
 * returned TimersReportData. Durations are summed as long values equal to the duration times 60,
 * rounded, and are divided by 60 again before formatting.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Reporting;
using NorbeVio.Core.ExceptionHandling;
using NorbeVio.Core.Helpers.Xml;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorbeVio.Bll.Managers.Reports.TimersReport
{
    /// <summary>
    /// _settingsManager and the helpers GetStylesheet, GetImageFromAsset, AddAvailableImages and
    /// CreateXml are not declared here; this class inherits them from the base manager.
    /// </summary>
    public class TimersReportManager : BaseReportManager<TimersReportParameters>
    {
        /// <summary>
        /// The four overrides near the end of the class return these names.
        /// </summary>
        private static readonly string FileNamePrefix = "timers";
        private static readonly string ShortFileNamePrefix = "TI";
        private static readonly string AssetXsltFileName = "timers_report.xslt";
        private static readonly string AssetCssFileName = "timers_style.css";

        /// <summary>
        /// Fills with the formatted from and to dates in GetDateRangeLabel.
        /// </summary>
        private static readonly string DateRangeLabelFormat = "{0} - {1}";
        /// <summary>
        /// Time text for ranged registrations: start time, then stop time or the ongoing label,
        /// then the formatted duration in brackets.
        /// </summary>
        private static readonly string TimeFormat = "{0} - {1} ({2})";

        /// <summary>
        /// Written as the timers type setting: CONTINUOUS when TmsAndContinuousTimersInUse is set,
        /// otherwise SIMPLE.
        /// </summary>
        public static readonly string TimersTypeSimple = "SIMPLE";
        public static readonly string TimersTypeContinuous = "CONTINUOUS";

        /// <summary>
        /// File names under which the icons are attached and which the settings entry references;
        /// each pairs with one asset name below.
        /// </summary>
        public static readonly string FileTimersTravelIcon = "travel_icon.png";
        public static readonly string FileTimersWorkIcon = "work_icon.png";
        public static readonly string FileTimersBreakIcon = "break_icon.png";
        public static readonly string FileTimersHolidayIcon = "holiday_icon.png";
        public static readonly string FileTimersSicknessIcon = "sickness_icon.png";
        public static readonly string FileTimersDayIcon = "day_icon.png";
        public static readonly string FileTimersEndDayIcon = "end_day_icon.png";

        /// <summary>
        /// Asset names that GetImageFromAsset reads the icon images from, in the same order as the
        /// file names above.
        /// </summary>
        private static readonly string AssetTravelIcon = "timers_travel_icon.png";
        private static readonly string AssetWorkIcon = "timers_work_icon.png";
        private static readonly string AssetBreakIcon = "timers_break_icon.png";
        private static readonly string AssetHolidayIcon = "timers_holiday_icon.png";
        private static readonly string AssetSicknessIcon = "timers_sickness_icon.png";
        private static readonly string AssetDayIcon = "timers_day_icon.png";
        private static readonly string AssetEndDayIcon = "timers_end_day_icon.png";

        private readonly IReportTimersRepository _reportTimersRepository;

        public TimersReportManager(
            IOrderManager orderManager,
            ISettingsManager settingsManager,
            IFileRepository fileRepository,
            IReportTimersRepository reportTimersRepository,
            IOrderReportDataProvider dataProvider) : base(orderManager, settingsManager, fileRepository, dataProvider)
        {
            _reportTimersRepository = reportTimersRepository;
        }

        /// <summary>
        /// Runs synchronously and returns a completed task, so exceptions such as the one for a
        /// None registration type are thrown directly from this call rather than stored in the
        /// task.
        /// </summary>
        public override Task<ReportData> GenerateReportXmlAsync(TimersReportParameters parameters, int typeId, bool xsltFromFile)
        {
            List<VReportTimeRegistration> registrations = _reportTimersRepository.GetTimeRegistrations(parameters.Range.From, parameters.Range.To);
            Dictionary<string, List<VReportTimeRegistration>> registrationsByDay = new Dictionary<string, List<VReportTimeRegistration>>();

            // Grouping keeps the repository order of registrations within each day, because each
            // one is appended to its day's list.
            foreach (VReportTimeRegistration registration in registrations)
            {
                // A None type has no name and no duration rule, so the whole report fails with a
                // handled exception instead of writing a blank type.
                if (registration.RegistrationType == TimeRegistrationType.None)
                {
                    throw new HandledHandymanException(ExceptionCode.XmlGenerationTimeRegistrationTypeNone, "Unknown registration type");
                }

                // This formatted date string is both the grouping key and, later, the day's date
                // attribute, so registrations whose start dates format to the same text share one
                // day.
                string dateStringWithOptionalYear = DateHelper.GetDateStringWithOptionalYear(registration.StartDateTime, false, true, false);
                List<VReportTimeRegistration> dayRegistrations;
                if (registrationsByDay.ContainsKey(dateStringWithOptionalYear))
                {
                    dayRegistrations = registrationsByDay[dateStringWithOptionalYear];
                }
                else
                {
                    dayRegistrations = new List<VReportTimeRegistration>();
                    registrationsByDay.Add(dateStringWithOptionalYear, dayRegistrations);
                }

                dayRegistrations.Add(registration);
            }

            // Overall totals by type, stored as scaled longs. A key exists only if some day had a
            // registration of that type, and that presence later drives the holiday and sickness
            // flags.
            Dictionary<TimeRegistrationType, long> summaryTotalDurations = new Dictionary<TimeRegistrationType, long>();
            List<XmlEntry> dayEntries = new List<XmlEntry>();
            foreach (KeyValuePair<string, List<VReportTimeRegistration>> day in registrationsByDay)
            {
                List<XmlEntry> daySubentries = new List<XmlEntry>();
                // Per-day totals; the StartDay key is reused to accumulate the day total, not a
                // start-of-day duration.
                Dictionary<TimeRegistrationType, long> dayTotalDurations = new Dictionary<TimeRegistrationType, long>();
                XmlEntry registrationListEntry = new XmlEntry(BaseReportManager.TAG_TIME_REGISTRATION_LIST, new List<XmlEntry>());
                foreach (VReportTimeRegistration timeRegistration in day.Value)
                {
                    Dictionary<string, object> registrationAttributes = new Dictionary<string, object>();
                    registrationAttributes.Add(BaseReportManager.KEY_TYPE, timeRegistration.RegistrationType.GetRegistrationTypeName());
                    // StartDay and EndDay show only the start time, and Holiday and Sickness show
                    // only the formatted duration. All other types use TimeFormat, with
                    // SharedStrings.Repiort_Ongoing replacing the stop time while the timer runs.
                    // For example, Work from 08:00 to 10:30 gives "08:00 - 10:30 (d)", where d is
                    // the formatted duration and times use the current culture's short format "t".
                    string time = ((timeRegistration.RegistrationType != TimeRegistrationType.EndDay && timeRegistration.RegistrationType != TimeRegistrationType.StartDay) ? ((timeRegistration.RegistrationType != TimeRegistrationType.Holiday && timeRegistration.RegistrationType != TimeRegistrationType.Sickness) ? string.Format(TimeFormat, DateTimeExtensions.ToStringOrEmpty(timeRegistration.StartDateTime, "t"), timeRegistration.CurrentlyRunning ? SharedStrings.Repiort_Ongoing : DateTimeExtensions.ToStringOrEmpty(timeRegistration.StopDateTime, "t"), DateHelper.GetTimeStringOrQuantity(timeRegistration.Duration, true)) : DateHelper.GetTimeStringOrQuantity(timeRegistration.Duration, true)) : DateTimeExtensions.ToStringOrEmpty(timeRegistration.StartDateTime, "t"));
                    // Work always counts toward the day total, Break and Travel count only when
                    // IncludeInDayTotal is set, and Holiday and Sickness never count. StartDay and
                    // EndDay add no duration. Example: Work 2.5 plus flagged Travel 0.5 gives a
                    // day total stored as 150 + 30 = 180.
                    switch (timeRegistration.RegistrationType)
                    {
                        case TimeRegistrationType.Work:
                            UpdateTotalDayTime(dayTotalDurations, timeRegistration.RegistrationType, timeRegistration.Duration, true);
                            break;
                        case TimeRegistrationType.Break:
                        case TimeRegistrationType.Travel:
                            UpdateTotalDayTime(dayTotalDurations, timeRegistration.RegistrationType, timeRegistration.Duration, timeRegistration.IncludeInDayTotal);
                            break;
                        case TimeRegistrationType.Holiday:
                        case TimeRegistrationType.Sickness:
                            UpdateTotalDayTime(dayTotalDurations, timeRegistration.RegistrationType, timeRegistration.Duration, false);
                            break;
                    }

                    registrationAttributes.Add(BaseReportManager.KEY_TIME, time);
                    // The formatter receives the salary code id, its description and the local
                    // VisLonnNr setting; an empty result is replaced with the unknown label.
                    string salaryCode = TextFormatters.FormatSalaryCode(timeRegistration.SalaryCodeIdBaksystem, timeRegistration.SalaryCodeDescription, _settingsManager.GetSettingsLocal().VisLonnNr);
                    registrationAttributes.Add(BaseReportManager.KEY_SALARY_CODE_NAME, string.IsNullOrEmpty(salaryCode) ? SharedStrings.Unknown : salaryCode);
                    registrationAttributes.Add(BaseReportManager.KEY_ORDER_NUMBER, timeRegistration.OrderNumber);
                    registrationAttributes.Add(BaseReportManager.KEY_CUSTOMER_NAME, timeRegistration.CustomerName);
                    XmlEntry registrationEntry = new XmlEntry(BaseReportManager.TAG_TIME_REGISTRATION, registrationAttributes);
                    registrationListEntry.Subentries.Add(registrationEntry);
                }

                // Each day entry has a single subentry, the registration list, plus one attribute
                // per total.
                daySubentries.Add(registrationListEntry);
                Dictionary<string, object> dayAttributes = new Dictionary<string, object>();
                dayAttributes.Add(BaseReportManager.KEY_DATE, day.Key);
                // A type with no registrations that day still gets an attribute formatted from
                // 0.0, so every day entry carries the same attribute set.
                dayAttributes.Add(BaseReportManager.KEY_TOTAL_TRAVEL_TIME, GetTotalDayTime(dayTotalDurations, TimeRegistrationType.Travel));
                dayAttributes.Add(BaseReportManager.KEY_TOTAL_WORK_TIME, GetTotalDayTime(dayTotalDurations, TimeRegistrationType.Work));
                dayAttributes.Add(BaseReportManager.KEY_TOTAL_BREAK_TIME, GetTotalDayTime(dayTotalDurations, TimeRegistrationType.Break));
                dayAttributes.Add(BaseReportManager.KEY_TOTAL_HOLIDAY_TIME, GetTotalDayTime(dayTotalDurations, TimeRegistrationType.Holiday));
                dayAttributes.Add(BaseReportManager.KEY_TOTAL_SICKNESS_TIME, GetTotalDayTime(dayTotalDurations, TimeRegistrationType.Sickness));
                // Reads the day total from the StartDay key, where UpdateTotalDayTime accumulates
                // it.
                dayAttributes.Add(BaseReportManager.KEY_TOTAL_DAY_TIME, GetTotalDayTime(dayTotalDurations, TimeRegistrationType.StartDay));
                XmlEntry dayEntry = new XmlEntry(BaseReportManager.TAG_DAY_REGISTRATION, dayAttributes, daySubentries);
                dayEntries.Add(dayEntry);
                // Adds this day's totals into the overall totals. EndDay is never tracked, and a
                // type absent from every day stays absent overall.
                UpdateTotalTime(summaryTotalDurations, dayTotalDurations, TimeRegistrationType.Travel);
                UpdateTotalTime(summaryTotalDurations, dayTotalDurations, TimeRegistrationType.Work);
                UpdateTotalTime(summaryTotalDurations, dayTotalDurations, TimeRegistrationType.Break);
                UpdateTotalTime(summaryTotalDurations, dayTotalDurations, TimeRegistrationType.Holiday);
                UpdateTotalTime(summaryTotalDurations, dayTotalDurations, TimeRegistrationType.Sickness);
                UpdateTotalTime(summaryTotalDurations, dayTotalDurations, TimeRegistrationType.StartDay);
            }

            XmlEntry daysListEntry = new XmlEntry(BaseReportManager.TAG_DAY_REGISTRATION_LIST, dayEntries);
            // Only TmsAndContinuousTimersInUse is read from these settings.
            Settings settings = _settingsManager.GetSettings();
            Dictionary<string, object> settingsAttributes = new Dictionary<string, object>();
            settingsAttributes.Add(BaseReportManager.KEY_STYLE, GetStylesheet(typeId));
            // The title is the date range label, with the today wording allowed.
            settingsAttributes.Add(BaseReportManager.KEY_REPORT_TITLE, GetDateRangeLabel(parameters.Range.From, parameters.Range.To, true));
            // Each icon is loaded as an attachment under its file name, while the settings record
            // only that name, so the two must stay in step. The attachments are added to the
            // result after the XML is built.
            ReportAttachment travelIcon = GetImageFromAsset(FileTimersTravelIcon, AssetTravelIcon);
            settingsAttributes.Add(BaseReportManager.KEY_TRAVEL_ICON, FileTimersTravelIcon);
            ReportAttachment workIcon = GetImageFromAsset(FileTimersWorkIcon, AssetWorkIcon);
            settingsAttributes.Add(BaseReportManager.KEY_WORK_ICON, FileTimersWorkIcon);
            ReportAttachment breakIcon = GetImageFromAsset(FileTimersBreakIcon, AssetBreakIcon);
            settingsAttributes.Add(BaseReportManager.KEY_BREAK_ICON, FileTimersBreakIcon);
            ReportAttachment holidayIcon = GetImageFromAsset(FileTimersHolidayIcon, AssetHolidayIcon);
            settingsAttributes.Add(BaseReportManager.KEY_HOLIDAY_ICON, FileTimersHolidayIcon);
            ReportAttachment sicknessIcon = GetImageFromAsset(FileTimersSicknessIcon, AssetSicknessIcon);
            settingsAttributes.Add(BaseReportManager.KEY_SICKNESS_ICON, FileTimersSicknessIcon);
            ReportAttachment dayIcon = GetImageFromAsset(FileTimersDayIcon, AssetDayIcon);
            settingsAttributes.Add(BaseReportManager.KEY_DAY_ICON, FileTimersDayIcon);
            ReportAttachment endDayIcon = GetImageFromAsset(FileTimersEndDayIcon, AssetEndDayIcon);
            settingsAttributes.Add(BaseReportManager.KEY_END_DAY_ICON, FileTimersEndDayIcon);
            // True when both ends fall on the same calendar date, whatever the times of day.
            settingsAttributes.Add(BaseReportManager.KEY_SINGLE_MODE, parameters.Range.From.Date == parameters.Range.To.Date);
            settingsAttributes.Add(BaseReportManager.KEY_TIMERS_TYPE, settings.TmsAndContinuousTimersInUse ? TimersTypeContinuous : TimersTypeSimple);
            // Holiday and sickness sections are flagged when at least one such registration exists
            // in the range, even with zero duration, because UpdateTotalDayTime always creates the
            // key.
            settingsAttributes.Add(BaseReportManager.KEY_SHOW_HOLIDAYS, summaryTotalDurations.ContainsKey(TimeRegistrationType.Holiday));
            settingsAttributes.Add(BaseReportManager.KEY_SHOW_SICKNESS, summaryTotalDurations.ContainsKey(TimeRegistrationType.Sickness));
            XmlEntry settingsEntry = new XmlEntry(BaseReportManager.TAG_SETTINGS, settingsAttributes);
            // AddAvailableImages receives the settings entry before it joins the document, and the
            // returned image list is stored on the result below.
            List<ReportFileInfo> availableImages = AddAvailableImages(settingsEntry, typeId);
            // Document order is the settings entry first, then the day list.
            XmlEntry documentEntry = new XmlEntry(BaseReportManager.TAG_DOCUMENT, new List<XmlEntry>());
            documentEntry.Subentries.Add(settingsEntry);
            documentEntry.Subentries.Add(daysListEntry);
            string xml = CreateXml(documentEntry);
            // Info bar strings are built from the overall totals, not from any single day.
            TimersReportData timersReportData = new TimersReportData(xml, GetInfoBarModel(summaryTotalDurations));
            timersReportData.Attachments.Add(travelIcon);
            timersReportData.Attachments.Add(workIcon);
            timersReportData.Attachments.Add(breakIcon);
            timersReportData.Attachments.Add(holidayIcon);
            timersReportData.Attachments.Add(sicknessIcon);
            timersReportData.Attachments.Add(dayIcon);
            timersReportData.Attachments.Add(endDayIcon);
            // AvailableImages is declared on ReportData and is filled through the base-typed
            // reference after construction.
            ReportData reportData = timersReportData;
            reportData.AvailableImages.AddRange(availableImages);
            return Task.FromResult(reportData);
        }

        /// <summary>
        /// Divides each scaled total by 60 and formats it, so a Work total of 150 formats from 2.5.
        /// A missing type formats as zero, except holiday and sickness, which become empty strings
        /// when missing or zero.
        /// </summary>
        private TimersInfoBarParams GetInfoBarModel(Dictionary<TimeRegistrationType, long> totalDurations)
        {
            string travelTime = DateHelper.GetTimeStringOrQuantity((totalDurations.ContainsKey(TimeRegistrationType.Travel) ? ((double)totalDurations[TimeRegistrationType.Travel]) : 0.0) / 60.0, true);
            string workTime = DateHelper.GetTimeStringOrQuantity((totalDurations.ContainsKey(TimeRegistrationType.Work) ? ((double)totalDurations[TimeRegistrationType.Work]) : 0.0) / 60.0, true);
            string breakTime = DateHelper.GetTimeStringOrQuantity((totalDurations.ContainsKey(TimeRegistrationType.Break) ? ((double)totalDurations[TimeRegistrationType.Break]) : 0.0) / 60.0, true);
            long holidayDuration = (totalDurations.ContainsKey(TimeRegistrationType.Holiday) ? totalDurations[TimeRegistrationType.Holiday] : 0);
            string holidayTime = ((holidayDuration == 0L) ? string.Empty : DateHelper.GetTimeStringOrQuantity((double)holidayDuration / 60.0, true));
            long sicknessDuration = (totalDurations.ContainsKey(TimeRegistrationType.Sickness) ? totalDurations[TimeRegistrationType.Sickness] : 0);
            string sicknessTime = ((sicknessDuration == 0L) ? string.Empty : DateHelper.GetTimeStringOrQuantity((double)sicknessDuration / 60.0, true));
            string dayTime = DateHelper.GetTimeStringOrQuantity((totalDurations.ContainsKey(TimeRegistrationType.StartDay) ? ((double)totalDurations[TimeRegistrationType.StartDay]) : 0.0) / 60.0, true);
            return new TimersInfoBarParams(travelTime, workTime, breakTime, holidayTime, sicknessTime, dayTime);
        }

        /// <summary>
        /// Multiplies the duration by 60 and rounds to a long before adding, so 2.5 becomes 150;
        /// Math.Round rounds ties to even. The type key is created even for a zero duration. When
        /// addToDayTime is true, the same scaled amount is also added under StartDay, which holds
        /// the day total.
        /// </summary>
        private void UpdateTotalDayTime(Dictionary<TimeRegistrationType, long> totalDurations, TimeRegistrationType type, double duration, bool addToDayTime)
        {
            long scaledDuration = (long)System.Math.Round(duration * 60.0);
            if (totalDurations.ContainsKey(type))
            {
                totalDurations[type] = totalDurations[type] + scaledDuration;
            }
            else
            {
                totalDurations.Add(type, scaledDuration);
            }

            if (addToDayTime)
            {
                if (totalDurations.ContainsKey(TimeRegistrationType.StartDay))
                {
                    totalDurations[TimeRegistrationType.StartDay] = totalDurations[TimeRegistrationType.StartDay] + scaledDuration;
                }
                else
                {
                    totalDurations.Add(TimeRegistrationType.StartDay, scaledDuration);
                }
            }
        }

        /// <summary>
        /// Divides the stored value by 60 before formatting, so 180 formats from 3.0. A missing
        /// type formats from 0.0 instead of being left out.
        /// </summary>
        private string GetTotalDayTime(Dictionary<TimeRegistrationType, long> totalDurations, TimeRegistrationType type)
        {
            if (totalDurations.ContainsKey(type))
            {
                return DateHelper.GetTimeStringOrQuantity((double)totalDurations[type] / 60.0, true);
            }

            return DateHelper.GetTimeStringOrQuantity(0.0, true);
        }

        /// <summary>
        /// Adds the day value into the overall totals only if the day has that key, creating the
        /// overall key on first use.
        /// </summary>
        private void UpdateTotalTime(Dictionary<TimeRegistrationType, long> totalDurations, Dictionary<TimeRegistrationType, long> totalDayDurations, TimeRegistrationType type)
        {
            if (totalDayDurations.ContainsKey(type))
            {
                if (totalDurations.ContainsKey(type))
                {
                    totalDurations[type] = totalDurations[type] + totalDayDurations[type];
                }
                else
                {
                    totalDurations.Add(type, totalDayDurations[type]);
                }
            }
        }

        /// <summary>
        /// This override and the three after it return the constants declared at the top of the
        /// class.
        /// </summary>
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
        /// When both ends fall on one calendar date, returns that date formatted, or
        /// SharedStrings.Report_Today if the date is the current local date and showToday is true.
        /// Otherwise returns both dates joined by DateRangeLabelFormat. Times of day are ignored.
        /// </summary>
        public string GetDateRangeLabel(System.DateTime from, System.DateTime to, bool showToday)
        {
            if (from.Date == to.Date)
            {
                if (from.Date == System.DateTime.Now.Date && showToday)
                {
                    return SharedStrings.Report_Today;
                }

                return DateHelper.GetDateStringWithOptionalYear(from, false, true, false);
            }

            return string.Format(DateRangeLabelFormat, DateHelper.GetDateStringWithOptionalYear(from, false, true, false), DateHelper.GetDateStringWithOptionalYear(to, false, true, false));
        }

        /// <summary>
        /// Both week cases delegate to DateHelper, and Other uses GetLastWeeksRange(1). A period
        /// with no case returns the freshly constructed DateRange unchanged.
        /// </summary>
        public static DateRange GetDateRange(TimersReportPeriod period)
        {
            DateRange result = new DateRange();
            switch (period)
            {
                case TimersReportPeriod.Today:
                    // DateTime.Today is local midnight, so the range starts at a zero time of day
                    // and ends at the end-of-day time of the same date.
                    result.From = System.DateTime.Today;
                    result.To = DateTimeExtensions.GetEndOfDayTime(result.From);
                    break;
                case TimersReportPeriod.ThisWeek:
                    result = DateHelper.GetThisWeek();
                    break;
                case TimersReportPeriod.LastWeek:
                    result = DateHelper.GetPreviousWeek();
                    break;
                case TimersReportPeriod.Other:
                    result = DateHelper.GetLastWeeksRange(1);
                    break;
            }

            return result;
        }
    }
}

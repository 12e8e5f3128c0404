/*
 * Timers-specific report data that, besides the base XML and lists, carries the info bar summary
 * strings.
 */
namespace NorbeVio.Bll.Managers.Reports.TimersReport
{
    public class TimersReportData : ReportData
    {
        public TimersInfoBarParams InfoModel { get; }

        public TimersReportData(string xml, TimersInfoBarParams infoModel) : base(xml)
        {
            InfoModel = infoModel;
        }
    }
}

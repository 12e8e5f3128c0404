/*
 * Has no members; GenerateReportXmlAsync accepts an instance but never reads it.
 */
namespace NorbeVio.Bll.Managers.Reports.MultipleDevicesReport
{
    public class MultipleDevicesReportParameters
    {
        public MultipleDevicesReportParameters()
        {
        }
    }
}

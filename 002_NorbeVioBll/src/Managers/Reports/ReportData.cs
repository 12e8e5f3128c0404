/*
 * Carries the generated report XML, fixed at construction, with settable HTML output, file paths
 * and an email flag. It also holds image and attachment lists that start empty and are filled
 * later.
 */
using System.Collections.Generic;

namespace NorbeVio.Bll.Managers.Reports
{
    public class ReportData
    {
        public string Xml { get; }
        public string Html { get; set; }
        /// <summary>
        /// Starts true, so email stays on unless a caller sets it false.
        /// </summary>
        public bool EmailAvailable { get; set; } = true;

        public string XmlFilePath { get; set; }
        public string HtmlFilePath { get; set; }

        public List<ReportFileInfo> AvailableImages { get; }
        public List<ReportAttachment> Attachments { get; }

        public ReportData(string xml)
        {
            Xml = xml;

            AvailableImages = new List<ReportFileInfo>();
            Attachments = new List<ReportAttachment>();
        }
    }
}

/*
 * Pairs an order header XML entry with a list of report attachments; the list starts empty and
 * callers fill it after construction.
 */
using NorbeVio.Core.Helpers.Xml;
using System.Collections.Generic;

namespace NorbeVio.Bll.Managers.Reports
{
    public class HeaderInfo
    {
        public XmlEntry OrderHeaderEntry { get; }
        public List<ReportAttachment> Attachments { get; }

        public HeaderInfo(XmlEntry orderHeaderEntry)
        {
            OrderHeaderEntry = orderHeaderEntry;
            Attachments = new List<ReportAttachment>();
        }
    }
}

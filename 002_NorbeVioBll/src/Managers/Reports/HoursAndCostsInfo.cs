/*
 * Bundles an hours-and-costs XML entry with a ShowRate flag, both fixed at construction and
 * read-only afterwards.
 */
using NorbeVio.Core.Helpers.Xml;

namespace NorbeVio.Bll.Managers.Reports
{
    public class HoursAndCostsInfo
    {
        public XmlEntry HoursAndCostsEntry { get; }
        public bool ShowRate { get; }

        public HoursAndCostsInfo(XmlEntry hoursAndCostsEntry, bool showRate)
        {
            HoursAndCostsEntry = hoursAndCostsEntry;
            ShowRate = showRate;
        }
    }
}

/*
 * Immutable pair of a name and a file path describing one file attached to a report.
 */
namespace NorbeVio.Bll.Managers.Reports
{
    public class ReportAttachment
    {
        public string Name { get; }
        public string Path { get; }

        public ReportAttachment(string name, string path)
        {
            Name = name;
            Path = path;
        }
    }
}

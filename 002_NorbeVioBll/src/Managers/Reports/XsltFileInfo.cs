/*
 * Pairs an XSLT file path with a CustomXslt flag, both fixed at construction.
 */
namespace NorbeVio.Bll.Managers.Reports
{
    public class XsltFileInfo
    {
        public string FilePath { get; }
        public bool CustomXslt { get; }

        public XsltFileInfo(string filePath, bool customXslt)
        {
            FilePath = filePath;
            CustomXslt = customXslt;
        }
    }
}

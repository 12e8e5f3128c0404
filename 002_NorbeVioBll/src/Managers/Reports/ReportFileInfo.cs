/*
 * Describes a report file by path, name, extension and an integer priority, all fixed at
 * construction.
 */
using System.Xml.Serialization;

namespace NorbeVio.Bll.Managers.Reports
{
    public class ReportFileInfo
    {
        public string FilePath { get; }
        public string Name { get; }
        public string Extension { get; }
        public int Priority { get; }

        public ReportFileInfo(string filePath, string name, string extension, int priority)
        {
            FilePath = filePath;
            Name = name;
            Extension = extension;
            Priority = priority;
        }

        /// <summary>
        /// Joins name and extension with a dot, so "logo" and "png" give "logo.png"; an empty
        /// extension still leaves a trailing dot.
        /// </summary>
        public string FullName { get => Name + "." + Extension; }
    }
}

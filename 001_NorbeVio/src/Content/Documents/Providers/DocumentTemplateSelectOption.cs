/*
 * Holds one selectable template: its path, raw bytes and document type, with a display Name
 * derived from the path each time it is read.
 */
using System.IO;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Content.Documents.Providers
{
    public class DocumentTemplateSelectOption
    {
        public string Name => GetFileNameWithoutExtension(FilePath);

        public string FilePath { get; }

        public byte[] FileContent { get; }

        public DocumentType Type { get; }

        public DocumentTemplateSelectOption(string filePath, byte[] fileContent, DocumentType type)
        {
            FilePath = filePath;
            FileContent = fileContent;
            Type = type;
        }

        /// <summary>
        /// Cuts after the last backslash first, so "C:\Docs\Offer.docx" gives "Offer"; without a
        /// backslash LastIndexOf returns -1 and Substring(0) keeps the whole path.
        /// </summary>
        private string GetFileNameWithoutExtension(string filePath)
        {
            var startIndex = filePath.LastIndexOf('\\');
            return Path.GetFileNameWithoutExtension(filePath.Substring(startIndex + 1));
        }
    }
}

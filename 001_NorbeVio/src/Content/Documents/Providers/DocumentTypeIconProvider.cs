/*
 * Maps each document type to the name of its list item icon resource; GetIcon looks a type up in a
 * fixed table built once for the whole app.
 */
using System.Collections.Generic;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.Documents.Providers
{
    public static class DocumentTypeIconProvider
    {
        /// <summary>
        /// Thirteen types have an icon; any other DocumentType value has no entry.
        /// </summary>
        private static readonly Dictionary<DocumentType, string> Dictionary = new Dictionary<DocumentType, string>
        {
            { DocumentType.Other, Graphics.ListItem.ListItemDocumentOther },
            { DocumentType.Picture, Graphics.ListItem.ListItemDocumentPicture },
            { DocumentType.Sound, Graphics.ListItem.ListItemDocumentSound },
            { DocumentType.Word, Graphics.ListItem.ListItemDocumentWord },
            { DocumentType.Excel, Graphics.ListItem.ListItemDocumentExcel },
            { DocumentType.HTML, Graphics.ListItem.ListItemDocumentHTML },
            { DocumentType.PDF, Graphics.ListItem.ListItemDocumentPDF },
            { DocumentType.AVI, Graphics.ListItem.ListItemDocumentAVI },
            { DocumentType.Folder, Graphics.ListItem.ListItemDocumentFolder },
            { DocumentType.Masterlink, Graphics.ListItem.ListItemDocumentMasterLink },
            { DocumentType.CircuitList, Graphics.ListItem.ListItemDocumentCircuitList },
            { DocumentType.Plugin, Graphics.ListItem.ListItemDocumentPlugin },
            { DocumentType.URL, Graphics.ListItem.ListItemDocumentURL },
        };

        public static string GetIcon(DocumentType documentType)
        {
            // TryGetValue leaves name null on a miss, so an unmapped type yields a null icon name
            // rather than an exception.
            Dictionary.TryGetValue(documentType, out var name);

            return name;
        }
    }
}

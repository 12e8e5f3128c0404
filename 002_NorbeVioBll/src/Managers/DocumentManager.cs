/*
 * Exposes the document operations of IDocumentManager through a wrapper with no logic of its own,
 * plus a small holder for document search text. Every member of DocumentManagerWrapper passes its
 * arguments unchanged to the manager reached through _lazy.Value on its ContainerObjectWrapper
 * base. It returns that manager's result as is, so behaviour, null handling and exceptions all
 * come from that manager. The constructor only hands the factory to the base class, and callers
 * can use the wrapper anywhere an IDocumentManager is expected. DocumentSearchParameters goes to
 * the listing and filtering methods without being read here.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core;
using NorbeVio.Core.Composition;
using NorbeVio.Core.Helpers;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using NorbeVio.Bll.Models.CircuitList;

namespace NorbeVio.Bll.Managers
{
    /// <summary>
    /// Carries the free-text search term into the list and filter calls; the text is stored as
    /// given, including null or empty.
    /// </summary>
    public class DocumentSearchParameters
    {
        public DocumentSearchParameters(string searchText)
        {
            SearchText = searchText;
        }

        public string SearchText { get; set; }
    }

    /// <summary>
    /// Implements IDocumentManager purely by delegation, so a member added to the interface needs a
    /// matching forward here before this class compiles.
    /// </summary>
    public class DocumentManagerWrapper : ContainerObjectWrapper<IDocumentManager>, IDocumentManager
    {
        public string BlankWordTemplateName
        {
            get
            {
                // Read on every access rather than kept in this class, so it reflects whatever the
                // underlying manager returns at that moment.
                return _lazy.Value.BlankWordTemplateName;
            }
        }

        public string BlankExcelTemplateName
        {
            get
            {
                return _lazy.Value.BlankExcelTemplateName;
            }
        }

        /// <summary>
        /// The checklist id travels with the order id, and the sorting and search parameters reach
        /// the manager unchanged.
        /// </summary>
        public List<DocumentListItemModel> GetDocumentsListForOrder(int orderId, int checklistId, SortingInfo sortingInfo, DocumentSearchParameters searchParams)
        {
            return _lazy.Value.GetDocumentsListForOrder(orderId, checklistId, sortingInfo, searchParams);
        }

        public List<DocumentListItemModel> GetDocumentsListForQuote(int quoteId, SortingInfo sortingInfo, DocumentSearchParameters searchParams)
        {
            return _lazy.Value.GetDocumentsListForQuote(quoteId, sortingInfo, searchParams);
        }

        public DocumentModel GetDocument(int documentId)
        {
            return _lazy.Value.GetDocument(documentId);
        }

        public SluttReg GetChecklist(int checklistId)
        {
            return _lazy.Value.GetChecklist(checklistId);
        }

        public bool IsOrderLockedForDocumentAdding(int orderId)
        {
            return _lazy.Value.IsOrderLockedForDocumentAdding(orderId);
        }

        public void UpdateDocumentFilePath(int documentId, string filePath)
        {
            _lazy.Value.UpdateDocumentFilePath(documentId, filePath);
        }

        /// <summary>
        /// One of two DeleteDocument overloads: this one takes a list item and the one further down
        /// takes a full DocumentModel; both pass the quote-mode flag through.
        /// </summary>
        public void DeleteDocument(DocumentListItemModel model, bool inQuoteMode)
        {
            _lazy.Value.DeleteDocument(model, inQuoteMode);
        }

        /// <summary>
        /// Takes a quote id rather than the quote-mode flag that DeleteDocument takes.
        /// </summary>
        public void RemoveDocument(DocumentListItemModel model, int quoteId)
        {
            _lazy.Value.RemoveDocument(model, quoteId);
        }

        public string GenerateDocumentNameForOrderOrQuote(DocumentType documentType, int orderId, int quoteId)
        {
            return _lazy.Value.GenerateDocumentNameForOrderOrQuote(documentType, orderId, quoteId);
        }

        public string GenerateFileNameForDocumentName(string requiredFileName, string extension)
        {
            return _lazy.Value.GenerateFileNameForDocumentName(requiredFileName, extension);
        }

        /// <summary>
        /// Returns the integer result of the manager's save; saveContent is forwarded as given.
        /// </summary>
        public int SaveDocument(DocumentModel model, bool saveContent)
        {
            return _lazy.Value.SaveDocument(model, saveContent);
        }

        public List<PickerItemModel> GetChecklistsPickerItemsForOrder(int orderId)
        {
            return _lazy.Value.GetChecklistsPickerItemsForOrder(orderId);
        }

        public void DeleteDocument(DocumentModel model, bool inQuoteMode)
        {
            _lazy.Value.DeleteDocument(model, inQuoteMode);
        }

        public byte[] GetDocumentContentFromTemplate(string fileName, string templateName)
        {
            return _lazy.Value.GetDocumentContentFromTemplate(fileName, templateName);
        }

        /// <summary>
        /// Builds no path itself; the file name and read-only flag go straight to the manager.
        /// </summary>
        public string BuildPathToDocumentsTempFolder(string fileName, bool readOnly)
        {
            return _lazy.Value.BuildPathToDocumentsTempFolder(fileName, readOnly);
        }

        /// <summary>
        /// The boolean result and the effect of saveToDatabase both come from the manager.
        /// </summary>
        public bool UpdateDocumentFromLocalFile(DocumentModel model, bool saveToDatabase)
        {
            return _lazy.Value.UpdateDocumentFromLocalFile(model, saveToDatabase);
        }

        public void ClearDocumentsTempFolder()
        {
            _lazy.Value.ClearDocumentsTempFolder();
        }

        public IEnumerable<DocumentListItemModel> ListDepartmentDocuments(DocumentSearchParameters searchParameters)
        {
            return _lazy.Value.ListDepartmentDocuments(searchParameters);
        }

        /// <summary>
        /// Filters a list the caller already holds, unlike ListDepartmentDocuments, which takes
        /// only search parameters.
        /// </summary>
        public IEnumerable<DocumentListItemModel> FilterDocuments(List<DocumentListItemModel> historicalDataItems, DocumentSearchParameters searchParameters)
        {
            return _lazy.Value.FilterDocuments(historicalDataItems, searchParameters);
        }

        public void UpdateOfflineDocument(int documentId, int equipmentid, string filePath)
        {
            _lazy.Value.UpdateOfflineDocument(documentId, equipmentid, filePath);
        }

        public DocumentModel GetHistoricalDocument(int documentId, int equipmentid)
        {
            return _lazy.Value.GetHistoricalDocument(documentId, equipmentid);
        }

        /// <summary>
        /// Overloaded: this version starts from an order id and the one below from an imported
        /// CircuitListModel; both return the manager's bytes.
        /// </summary>
        public byte[] CreateNewCircuitlist(int orderId)
        {
            return _lazy.Value.CreateNewCircuitlist(orderId);
        }

        public string GetDefaultFileExtensionByDocumentType(DocumentType type)
        {
            return _lazy.Value.GetDefaultFileExtensionByDocumentType(type);
        }

        /// <summary>
        /// Paired with SerializeCircuitListDocument below; both conversions happen in the manager.
        /// </summary>
        public CircuitListDocument DeserializeCircuitListDocument(byte[] data)
        {
            return _lazy.Value.DeserializeCircuitListDocument(data);
        }

        public byte[] SerializeCircuitListDocument(CircuitListDocument model)
        {
            return _lazy.Value.SerializeCircuitListDocument(model);
        }

        public byte[] CreateNewCircuitlist(CircuitListModel importedCircuitList)
        {
            return _lazy.Value.CreateNewCircuitlist(importedCircuitList);
        }

        public IEnumerable<File> GetDocumentTemplates()
        {
            return _lazy.Value.GetDocumentTemplates();
        }

        public DocumentWithMissingFile GetErrorMessageMissingDocumentContent()
        {
            return _lazy.Value.GetErrorMessageMissingDocumentContent();
        }

        /// <summary>
        /// The factory goes to the base class unchanged, and this constructor does nothing else.
        /// </summary>
        public DocumentManagerWrapper(Func<IDocumentManager> factory) : base(factory)
        {
        }
    }
}

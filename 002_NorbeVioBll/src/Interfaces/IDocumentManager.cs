/*
 * Document contract for orders, quotes and equipment history. It lists, filters, reads, saves and
 * deletes document records, builds names and temp-folder paths, and fills new documents from Word
 * or Excel templates. Circuit lists move as byte arrays through paired serialize and deserialize
 * calls.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.CircuitList;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IDocumentManager
    {
        /// <summary>
        /// The template names are read-only properties, one for Word and one for Excel.
        /// </summary>
        string BlankWordTemplateName { get; }

        string BlankExcelTemplateName { get; }

        /// <summary>
        /// Order listing also takes a checklistId, which quote listing does not.
        /// </summary>
        List<DocumentListItemModel> GetDocumentsListForOrder(int orderId, int checklistId, SortingInfo sortingInfo,
         DocumentSearchParameters searchParams);

        List<DocumentListItemModel> GetDocumentsListForQuote(int quoteId, SortingInfo sortingInfo, DocumentSearchParameters searchParams);

        DocumentModel GetDocument(int documentId);

        SluttReg GetChecklist(int checklistId);

        bool IsOrderLockedForDocumentAdding(int orderId);

        void UpdateDocumentFilePath(int documentId, string filePath);

        /// <summary>
        /// Overload that takes a list item; the one further down takes a full DocumentModel, and
        /// both take inQuoteMode.
        /// </summary>
        void DeleteDocument(DocumentListItemModel model, bool inQuoteMode);

        /// <summary>
        /// Takes a quote id, whereas DeleteDocument takes an inQuoteMode flag.
        /// </summary>
        void RemoveDocument(DocumentListItemModel model, int quoteId);

        string GenerateDocumentNameForOrderOrQuote(DocumentType documentType, int orderId, int quoteId);

        string GenerateFileNameForDocumentName(string requiredFileName, string extension);

        int SaveDocument(DocumentModel model, bool saveContent);

        List<PickerItemModel> GetChecklistsPickerItemsForOrder(int orderId);

        void DeleteDocument(DocumentModel model, bool inQuoteMode);

        /// <summary>
        /// Returns the content as bytes, built from a file name and a template name.
        /// </summary>
        byte[] GetDocumentContentFromTemplate(string fileName, string templateName);

        /// <summary>
        /// The readOnly flag goes into the path building, so read-only and editable copies can be
        /// told apart.
        /// </summary>
        string BuildPathToDocumentsTempFolder(string fileName, bool readOnly);

        /// <summary>
        /// Returns a bool, and saveToDatabase chooses whether the local change is also stored.
        /// </summary>
        bool UpdateDocumentFromLocalFile(DocumentModel model, bool saveToDatabase);

        void ClearDocumentsTempFolder();

        IEnumerable<DocumentListItemModel> ListDepartmentDocuments(DocumentSearchParameters searchParameters);

        /// <summary>
        /// Filters a list that is already loaded, in the same way that ListDepartmentDocuments
        /// takes search parameters.
        /// </summary>
        IEnumerable<DocumentListItemModel> FilterDocuments(List<DocumentListItemModel> historicalDataItems, DocumentSearchParameters searchParameters);

        void UpdateOfflineDocument(int documentId, int equipmentid, string filePath);

        /// <summary>
        /// Historical documents are looked up by document id together with an equipment id.
        /// </summary>
        DocumentModel GetHistoricalDocument(int documentId, int equipmentid);

        /// <summary>
        /// One overload builds a new circuit list from an order id, the other from an imported
        /// CircuitListModel; both return bytes.
        /// </summary>
        byte[] CreateNewCircuitlist(int orderId);

        byte[] CreateNewCircuitlist(CircuitListModel importedCircuitList);

        string GetDefaultFileExtensionByDocumentType(DocumentType type);

        /// <summary>
        /// Pairs with SerializeCircuitListDocument to convert between bytes and a
        /// CircuitListDocument.
        /// </summary>
        CircuitListDocument DeserializeCircuitListDocument(byte[] data);

        byte[] SerializeCircuitListDocument(CircuitListDocument model);

        IEnumerable<File> GetDocumentTemplates();

        DocumentWithMissingFile GetErrorMessageMissingDocumentContent();
    }
}

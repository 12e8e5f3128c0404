/*
 * Deletes or flags Document rows by id, and finds a document whose file has no row in the File
 * table. Both id-based methods demand exactly one affected row and throw InvalidOperationException
 * otherwise.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;
using System;
using System.Linq;

namespace NorbeVio.Dal.Repository
{
    public class DocumentRepository : BaseRepositoryAsync<Document>, IDocumentRepository
    {
        public void DeleteDocumentById(int documentId)
        {
            if (Execute("DELETE FROM Document WHERE IdDocument = ?", new object[] { documentId }) != 1)
            {
                throw new InvalidOperationException(string.Format("Document id {0} was not found in the Document table.", documentId));
            }
        }

        public void MarkToRemoveOnSync(int documentId)
        {
            // Sets SyncOperation to 1 and RecordChanged to 1, except that a RecordChanged value of
            // 2 is left at 2.
            if (Execute("UPDATE Document SET SyncOperation = 1, RecordChanged = CASE WHEN RecordChanged = 2 THEN 2 ELSE 1 END WHERE IdDocument = ?", new object[] { documentId }) != 1)
            {
                throw new InvalidOperationException(string.Format("Document id {0} was not found in the Document table.", documentId));
            }
        }

        public DocumentWithMissingFile GetDocumentWithMissingFile()
        {
            // Selects documents with RecordChanged = 2 whose FilePath has no matching File row.
            // The LEFT JOIN keeps documents that have no order, and their order columns come back
            // null.
            var doucments = GetRows<DocumentWithMissingFile>("SELECT IdDocument AS DocumentID,  Name AS DocumentName, Ordre.Ordrenummer AS OrderBackofficeID, Ordre.IdOrdre AS OrderHandymanID "
                + "FROM Document LEFT JOIN Ordre ON Ordre.IdOrdre = Document.FR_Ordre "
                + "WHERE RecordChanged = 2 AND FilePath NOT IN(SELECT FilePath FROM File)");

            // Only the first match is returned, or null when nothing matches.
            return (doucments == null) ? null : doucments.FirstOrDefault();
        }
    }
}

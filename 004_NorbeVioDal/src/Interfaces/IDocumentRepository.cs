/*
 * Document repository with delete by id, marking for removal on sync, and a lookup of a document
 * with a missing file.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IDocumentRepository : IBaseRepository<Document>
    {
        void DeleteDocumentById(int documentId);
        void MarkToRemoveOnSync(int documentId);
        DocumentWithMissingFile GetDocumentWithMissingFile();
       
    }
}

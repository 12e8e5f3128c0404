/*
 * Repository contract for File records. It covers lookup and delete by path, department documents,
 * custom report templates, directory listings, quote files and templates.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    /// <summary>
    /// File here is NorbeVio.Dal.Models.File, so code that also imports System.IO must qualify the
    /// name.
    /// </summary>
    public interface IFileRepository : IBaseRepository<File>
    {
        int GetDepartmentDocumentsCount();
        int DeleteFileByPath(string filePath);
        int GetCustomReportTemplatesCount();
        int DeleteCustomReportTemplates();
        File GetFileByPath(string filePath);
        List<File> GetFilesFromDirectory(string directoryPath, string extension, bool readContent);
        IEnumerable<File> ListDepartmentDocuments(string searchText);
        List<File> GetFilesbyQuoteId(int quoteId);
        IEnumerable<File> GetTemplates();
    }
}

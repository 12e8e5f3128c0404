/*
 * Queries the File table by path pattern. It covers department documents under one folder, custom
 * report templates of three file types, files linked to a quote, and templates anywhere.
 * GetFilesFromDirectory builds a LIKE pattern from a folder, an optional extension and an optional
 * Content column, and ListDepartmentDocuments goes through it.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;
using System;
using System.Collections.Generic;

namespace NorbeVio.Dal.Repository
{
    class FileRepository : BaseRepositoryAsync<Models.File>, IFileRepository
    {
        public int GetDepartmentDocumentsCount()
        {
            // Counts paths that begin with the department folder, which includes files in its
            // subfolders.
            return Count(file => file.FilePath.StartsWith("\\My Documents\\Handyman\\"));
        }

        public IEnumerable<Models.File> ListDepartmentDocuments(string searchText)
        {
            // With search text "abc" the pattern becomes the folder plus "%abc", and
            // GetFilesFromDirectory appends "%". The result matches any path under the folder that
            // contains abc. Empty text lists the whole folder.
            var localPathSearch = "\\My Documents\\Handyman\\" + (string.IsNullOrEmpty(searchText) ? string.Empty : "%" + searchText);
            
            return GetFilesFromDirectory(localPathSearch);
        }

        /// <summary>
        /// filePath must not be null, because ToLowerInvariant is called on it.
        /// </summary>
        public int DeleteFileByPath(string filePath)
        {
            // The path is lowered on both sides, so the match ignores case.
            return Execute("DELETE FROM File WHERE LOWER(FilePath) = LOWER (?)", new object[] { filePath.ToLowerInvariant() });
        }

        public int GetCustomReportTemplatesCount()
        {
            // Counts .xslt, .css and .png paths under the templates folder. The % also matches
            // paths in subfolders.
            return ExecuteScalar<int>("SELECT COUNT(*) FROM FILE WHERE FilePath LIKE '\\Program Files\\velreTia\\Handyman\\Documents\\Templates\\%.xslt'"
                + " OR FilePath LIKE '\\Program Files\\velreTia\\Handyman\\Documents\\Templates\\%.css'"
                + " OR FilePath LIKE '\\Program Files\\velreTia\\Handyman\\Documents\\Templates\\%.png'\n");
        }

        public int DeleteCustomReportTemplates()
        {
            return Execute("DELETE FROM File WHERE FilePath LIKE '\\Program Files\\velreTia\\Handyman\\Documents\\Templates\\%.xslt'"
                + " OR FilePath LIKE '\\Program Files\\velreTia\\Handyman\\Documents\\Templates\\%.css'"
                + " OR FilePath LIKE '\\Program Files\\velreTia\\Handyman\\Documents\\Templates\\%.png'");
        }
        
        public File GetFileByPath(string filePath)
        {
            return FirstOrDefault(file => file.FilePath.Equals(filePath));
        }

        public List<Models.File> GetFilesFromDirectory(string directoryPath, string extension = null, bool readContent = false)
        {
            var contentColumn = readContent ? ", Content" : string.Empty;
            // The extension is passed without its dot; for example, the directory "\Docs\" with
            // extension "pdf" gives the pattern "\Docs\%.pdf".
            var extensionPath = string.IsNullOrEmpty(extension) ? string.Empty : "." + extension;

            // Only FilePath, LastWriteTime, Size and, when requested, Content are selected, so the
            // other File properties keep their default values.
            return GetRows<Models.File>("SELECT FilePath, LastWriteTime, Size" + contentColumn
                + " FROM File WHERE FilePath LIKE ?", new object[] { directoryPath + "%" + extensionPath });
        }

        public List<Models.File> GetFilesbyQuoteId(int quoteId)
        {
            return GetRows<Models.File>("Select * FROM File Where FilePath IN (SELECT FilePath FROM Document WHERE FR_QuoteOrder = ? )", new object[] { quoteId });
        }

        public IEnumerable<Models.File> GetTemplates()
        {
            // Matches \Templates anywhere in the path, which is a wider set than the custom report
            // templates above.
            return GetRows<Models.File>("SELECT * FROM File WHERE FilePath LIKE '%\\Templates%'");
        }
    }
}

/*
 * File record contract keyed by path: get, create, update from an existing path and delete (which
 * returns an int), plus checks on custom report templates.
 */
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IFileManager
    {
        bool ExistsCustomReportTemplates();

        bool DeleteCustomReportTemplates();

        File GetFileByPath(string filePath);

        File CreateFile(File file);

        int DeleteFile(string filePath);

        File UpdateFile(string existingFilePath, File newFile);
    }
}

/*
 * A thin business layer over the file repository that turns row counts into booleans or returned
 * objects, and implements an update as a delete followed by a create.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
    public class FileManager : IFileManager
    {
        private readonly IFileRepository _fileRepository;

        public FileManager(IFileRepository fileRepository)
        {
            _fileRepository = fileRepository;
        }

        public bool DeleteCustomReportTemplates()
        {
            return _fileRepository.DeleteCustomReportTemplates() > 0;
        }

        public bool ExistsCustomReportTemplates()
        {
            return _fileRepository.GetCustomReportTemplatesCount() > 0;
        }

        public File GetFileByPath(string filePath)
        {
            return _fileRepository.GetFileByPath(filePath);
        }

        public File CreateFile(File file)
        {
            // A count of exactly 1 returns the same instance that was passed in; any other count
            // returns null.
            return _fileRepository.Create(file) == 1 ? file : null;
        }

        public int DeleteFile(string filePath)
        {
            return _fileRepository.DeleteFileByPath(filePath);
        }

        public File UpdateFile(string existingFilePath, File newFile)
        {
            // The delete count is ignored, so a missing old path still lets creation go ahead. A
            // null result means creation failed after the delete had already run.
            DeleteFile(existingFilePath);
            return CreateFile(newFile);
        }
    }
}

using System;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Composition;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
    /// <summary>
    /// Forwards every IFileManager call to an instance built from the factory; the base class
    /// defers creation until the first call reads _lazy.Value.
    /// </summary>
    public class FileManagerWrapper : ContainerObjectWrapper<IFileManager>, IFileManager
    {
        public bool ExistsCustomReportTemplates()
        {
            return _lazy.Value.ExistsCustomReportTemplates();
        }

        public bool DeleteCustomReportTemplates()
        {
            return _lazy.Value.DeleteCustomReportTemplates();
        }

        public File GetFileByPath(string filePath)
        {
            return _lazy.Value.GetFileByPath(filePath);
        }

        public File CreateFile(File file)
        {
            return _lazy.Value.CreateFile(file);
        }

        public int DeleteFile(string filePath)
        {
            return _lazy.Value.DeleteFile(filePath);
        }

        public File UpdateFile(string existingFilePath, File newFile)
        {
            return _lazy.Value.UpdateFile(existingFilePath, newFile);
        }

        /// <summary>
        /// The factory is not invoked here, only on first use of a member, so constructing the
        /// wrapper never builds the file manager.
        /// </summary>
        public FileManagerWrapper(Func<IFileManager> factory) : base(factory)
        {

        }
    }
}

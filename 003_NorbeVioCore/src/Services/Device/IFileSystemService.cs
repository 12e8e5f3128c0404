/*
 * Declares file and folder operations: creating or truncating files, resolving directories and
 * paths, reading or copying bundled assets, and querying existence and last write time.
 */
using System;
using System.Collections.Generic;

namespace NorbeVio.Core.Services.Device
{
    public interface IFileSystemService
    {
		string CreateOrTruncateTempFile(string fileName);

        /// <summary>
        /// This overload takes a directory and a file name and returns a string. The overload below
        /// takes one full path and returns nothing.
        /// </summary>
        string CreateOrTruncateFile(string directory, string fileName);

        void CreateOrTruncateFile(string fullFilePath);

        string GetFilePath(string directory, string fileName);

        string CreateDirectory(string directory);

        string GetDirectory(string directory);

        string GetExternalFolderPath();

        string GetDocumentsTempFolder(string fileName, bool readOnly);

        /// <summary>
        /// Returns a list of folder strings rather than a single path.
        /// </summary>
        List<string> GetDocumentFoldersToCleanup();

        string GetTempFolderPath();

        void CopyAssetToFile(string assetFileName, string outputFilePath);

        string ReadAsset(string assetFileName);

        string GetBasePathForWebView(string directory);

        DateTime GetLastWriteTime(string filePath);

        bool FileExists(string filePath);
    }
}

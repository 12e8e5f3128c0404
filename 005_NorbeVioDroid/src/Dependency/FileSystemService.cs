/*
 * Resolves and creates the folders and files the app writes to. Most paths go through
 * GetDirectoryFile, which uses the app-specific external files area when external storage is
 * mounted and an app-private internal folder otherwise, so one directory name can land in two
 * places. Document folders follow the same API 30 and office-extension rules as
 * ExternalDataViewer, and both candidate folders are offered for cleanup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using NorbeVio.Core.Services.Device;
using Java.IO;
using Xamarin.Forms;
using IOPath = System.IO.Path;
using Directory = System.IO.Directory;
using File = Java.IO.File;
using Uri = Android.Net.Uri;
using Application = Android.App.Application;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Dal;
using AndroidX.Core.Content;
using Android.Widget;
using NorbeVio.Core.Helpers;
using NorbeVio.Bll.Dependency;

[assembly: Xamarin.Forms.Dependency(typeof(NorbeVio.Droid.Dependency.FileSystemService))]

namespace NorbeVio.Droid.Dependency
{
    public class FileSystemService : IFileSystemService
    {
        const string TempDirectory = "temp";
        public string CreateOrTruncateTempFile(string fileName)
        {
            return CreateOrTruncateFile(TempDirectory, fileName);
        }

        private File GetDirectoryFile(string directory)
        {
            // Any state other than mounted, such as read-only or removed, sends writes to internal
            // storage.
            if (Android.OS.Environment.ExternalStorageState != Android.OS.Environment.MediaMounted)
            {
                // If the external storage is unavailable, use private folder
                return Application.Context.GetDir(directory, FileCreationMode.Private);
            }
            else
            {
                return Application.Context.GetExternalFilesDir(directory);
            }
        }

        /// <summary>
        /// Leaves an empty file at dir/fileName, creating missing folders and deleting any existing
        /// file first, and returns its absolute path. The delete is needed because CreateNewFile
        /// leaves an existing file untouched.
        /// </summary>
        public string CreateOrTruncateFile(string directory, string fileName)
        {
            var dir = GetDirectoryFile(directory);
            if (!dir.Exists())
                dir.Mkdirs();

            var file = new File(dir, fileName);
            if (file.Exists())
                file.Delete();

            file.CreateNewFile();
            return file.AbsolutePath;
        }

        public void CreateOrTruncateFile(string fullFilePath)
        {
            // Directory.CreateDirectory does nothing when the folder already exists, so only the
            // file itself is truncated.
            Directory.CreateDirectory(IOPath.GetDirectoryName(fullFilePath));
            var file = new File(fullFilePath);
            if (file.Exists())
                file.Delete();

            file.CreateNewFile();
        }

        /// <summary>
        /// Only builds the path; nothing is created, though the folder is still chosen by mount
        /// state.
        /// </summary>
        public string GetFilePath(string directory, string fileName)
        {
            return new File(GetDirectoryFile(directory), fileName).AbsolutePath;
        }

        public string CreateDirectory(string directory)
        {
            var dir = GetDirectoryFile(directory);
            if (!dir.Exists())
                dir.Mkdirs();
            return dir.AbsolutePath;
        }

        string IFileSystemService.GetDirectory(string directory)
        {
            return GetDirectoryFile(directory).AbsolutePath;
        }

        public string GetExternalFolderPath()
        {
            return Application.Context.GetExternalFilesDir(null).AbsolutePath;
        }

        private string GetPublicDownloadsSubfolder()
        {
            return IOPath.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath, "com.norvidex.handyman");
        }

        /// <summary>
        /// Example: "Plan.XLSX" on API 30 with readOnly false goes to the public Downloads
        /// subfolder. Read-only files, other types, and API 29 and below use the app's external
        /// files root. These are the cases in which ExternalDataViewer writes directly or uses the
        /// picker.
        /// </summary>
        public string GetDocumentsTempFolder(string fileName, bool readOnly)
        {
            var fileExtension = Path.GetExtension(fileName)?.ToLower().TrimStart('.');
            if ((int)Build.VERSION.SdkInt > 29)
            {
                if (fileExtension == "xlsx" || fileExtension == "xls" || fileExtension == "docx" 
                    || fileExtension == "doc" || fileExtension == "pdf")
                {
                    if ( !readOnly)
                    {
                        return GetPublicDownloadsSubfolder();
                    }
                }
            }
            return GetExternalFolderPath();
        }
        /// <summary>
        /// Both possible document locations are returned, because which one a document used depends
        /// on its type, its read-only flag and the OS level.
        /// </summary>
        public List<string> GetDocumentFoldersToCleanup()
        {
            return new List<string> { GetExternalFolderPath(), GetPublicDownloadsSubfolder() };
        }

        public string GetTempFolderPath()
        {
            return GetDirectoryFile(TempDirectory).AbsolutePath;
        }

        public void CopyAssetToFile(string assetFileName, string outputFilePath)
        {
            using (var input = Application.Context.Assets.Open(assetFileName))
            using (var output = System.IO.File.Create(outputFilePath))
                input.CopyTo(output);
        }

        /// <summary>
        /// Reads the whole asset into memory and decodes it as UTF-8 text.
        /// </summary>
        public string ReadAsset(string assetFileName)
        {
            using (var input = Application.Context.Assets.Open(assetFileName))
            using (var ms = new MemoryStream())
            {
                input.CopyTo(ms);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        /// <summary>
        /// Gives a WebView a content URI string for the folder through the app's FileProvider
        /// instead of a file path.
        /// </summary>
        public string GetBasePathForWebView(string directory) => FileProvider.GetUriForFile(Application.Context, "com.norvidex.handyman.fileprovider", new Java.IO.File(GetDirectoryFile(directory).AbsolutePath)).ToString();

        public DateTime GetLastWriteTime(string filePath) => System.IO.File.GetLastWriteTime(filePath);
        public bool FileExists(string filePath) => System.IO.File.Exists(filePath);
    }
}

/*
 * Wraps file-system work: copying streams, writing and reading files, listing a directory,
 * deleting, renaming and splitting out file names. Write and delete methods report failures as a
 * Status, read and rename methods log the exception and return a fallback, and the listing
 * resolves its directory through the platform file-system service.
 */
using NorbeVio.Core.ExceptionHandling;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Services.Device;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace NorbeVio.Core.Helpers
{
    public static class FileHelper
    {
        public static void CopyStream(Stream input, Stream output)
        {
            // Copies in 2000-byte chunks until Read returns 0, which marks the end of the input;
            // each write uses the count actually read.
            byte[] buffer = new byte[2000];
            // Fill the buffer with data.
            int bytesRead = input.Read(buffer, 0, 2000);
            // Maintain a copy of the last read value.
            int lastRead = bytesRead;

            // Loop until there are no more bytes to receive.
            while (lastRead > 0)
            {
                // Write the buffer content to the output stream.
                output.Write(buffer, 0, bytesRead);
                // Fill the buffer with data (again).
                bytesRead = input.Read(buffer, 0, 2000);
                // Maintain a copy of the last read value.
                lastRead = bytesRead;
            }
            output.Flush();
        }

        public static Task<Status> WriteToFile(string outputFilePath, string fileContent)
        {
            var fileContentToUse = fileContent ?? string.Empty;
            // Null content is written as an empty file; the bytes are UTF-8 without a byte-order
            // mark.
            var fileData = Encoding.UTF8.GetBytes(fileContentToUse);
            return WriteToFile(outputFilePath, fileData);
        }

        public static Task<Status> WriteToFile(string outputFilePath, byte[] fileContent)
        {
            try
            {
                // Creates the file or overwrites it. The task is already complete, and an
                // exception comes back as a FileWriteError status rather than being thrown.
                File.WriteAllBytes(outputFilePath, fileContent);
                return Task.FromResult(new Status());
            }
            catch (Exception ex)
            {
                return Task.FromResult(new Status(ExceptionCode.FileWriteError, ex));
            }
        }

        public static Task<List<string>> GetFilePathsAsync(string directoryName)
        {
            var path = Xamarin.Forms.DependencyService.Get<IFileSystemService>().GetDirectory(directoryName);
            DirectoryInfo d = new DirectoryInfo(path);
            // Lists only files directly in the directory, as full paths; errors here are not
            // caught.
            var files = d.GetFiles().Select(x => x.FullName).ToList();
            return Task.FromResult(files);
        }

        public static Status DeleteFile(string filePath)
        {
            try
            {
                // A missing file counts as success.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                return new Status();
            }
            catch (Exception ex)
            {
                return new Status(ex);
            }
        }

        public static string GetFileContent(string filePath)
        {
            try
            {
                return File.ReadAllText(filePath);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
           
            // A read failure and an empty file both yield an empty string.
            return string.Empty;
        }

        public static byte[] GetFileBytes(string filePath)
        {
            try
            {
                return File.ReadAllBytes(filePath);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            // Null, not an empty array, signals a failed read.
            return null;
        }

        public static void RenameFile(string oldfilePath, string newFilePath)
        {
            try
            {
                File.Move(oldfilePath, newFilePath);
            }
            catch (Exception ex)
            {
                // A failed move, for instance one to an existing target, is only logged, so
                // callers cannot tell that it failed.
                Logger.Error(ex);
            }
        }

        public static string GetFileName(string filePath, bool withExtension)
        {
            // Both separators are accepted whatever the platform. With neither, the index is -1
            // and the whole string is kept, so "a/b\c.txt" gives "c.txt" or "c".
            var nameIndex = filePath.LastIndexOfAny(new[] { '\\', '/' });
            var name = filePath.Substring(nameIndex + 1);
            if (!withExtension)
            {
                return Path.GetFileNameWithoutExtension(name);
            }

            return name;
        }

    }
}

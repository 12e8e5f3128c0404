/*
 * Builds a zip archive on a thread-pool thread and reports the outcome as a Status instead of
 * throwing. Each file is stored flat under its bare file name, so two inputs with the same name in
 * different folders give two entries with that one name. Sources are opened with ReadWrite
 * sharing, so a file that another writer still holds can be read.
 */
using NorbeVio.Core.ExceptionHandling;
using System;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Threading.Tasks;

namespace NorbeVio.Core.Helpers
{
    public static class ZipHelper
    {
        /// <summary>
        /// Packs the files, each under its own name, into a new zip at zipFilePath. Progress goes
        /// from 0 to 100 by files done.
        /// </summary>
        public static Task<Status> ZipFilesAsync(string zipFilePath, IProgress<double> progress, CancellationToken token, params string[] files)
        {
            return Task.Run(() =>
            {
                try
                {
                    using (var stream = new FileStream(zipFilePath, FileMode.Create))
                    using (var archive = new ZipArchive(stream, ZipArchiveMode.Create))
                    {
                        for (int i = 0; i < files.Length; i++)
                        {
                            // Cancellation is checked only between files. A cancelled run leaves
                            // the partly written zip at zipFilePath and returns CanceledOperation.
                            token.ThrowIfCancellationRequested();
                            var entry = archive.CreateEntry(Path.GetFileName(files[i]));
                            using (var source = new FileStream(files[i], FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                            using (var target = entry.Open())
                            {
                                source.CopyTo(target);
                            }
                            // With three files, the reports are 33.3, 66.7 and 100.
                            progress?.Report(100.0 * (i + 1) / files.Length);
                        }
                    }
                    return new Status();
                }
                catch (OperationCanceledException ex)
                {
                    return new Status(ExceptionCode.CanceledOperation, ex);
                }
                catch (Exception ex)
                {
                    return new Status(ExceptionCode.ZipFilesError, ex);
                }
            });
        }
    }
}

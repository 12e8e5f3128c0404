/*
 * Keeps log records in a rotating set of files, Logging00.txt upward, where index 0 is always the
 * file being written. Publish works under a lock: it decides whether the current file has outgrown
 * the size limit, lets PrepareFile shift older files up and reopen index 0, then writes and
 * flushes through the base handler. Errors go to ReportException instead of reaching the caller.
 */
using System;
using System.IO;
using NorbeVio.Core.Services.Device;
using Xamarin.Forms;

namespace NorbeVio.Core.Logging
{
    public class LogFileHandler : LogStreamHandler
    {
        private readonly object _syncLock = new object();

        private readonly string FileNameTemplate = "Logging{0:d2}.txt";

        private string[] _logFiles;

        private readonly string _logFileDirectory;
        private readonly int _maxFileCount;
        private readonly int _maxFileSize;
        private bool _initialized;

        public LogFileHandler(string logFileDirectory, int maxFileCount, int maxFileSize)
        {
            _logFileDirectory = logFileDirectory;
            _maxFileCount = maxFileCount;
            _maxFileSize = maxFileSize;
            
            // This runs at construction, so the file-system service must be registered before
            // then.
            DependencyService.Get<IFileSystemService>()
                .CreateDirectory(_logFileDirectory);

            GenerateFilePathes(_maxFileCount);
        }
        
        private void GenerateFilePathes(int count)
        {
            _logFiles = new string[_maxFileCount];

            try
            {
                IFileSystemService service = DependencyService.Get<IFileSystemService>(DependencyFetchTarget.GlobalInstance);

                for (int i = 0; i < count; i++)
                {
                    _logFiles[i] = service.GetFilePath(_logFileDirectory, string.Format(FileNameTemplate, i));
                }
            }
            catch (Exception ex)
            {
                ReportException(ex);
            }
        }

        public override void Publish(LogRecord logRecord)
        {
            if (!IsEnabled)
            {
                return;
            }

            try
            {
                lock (_syncLock)
                {
                    // Written is checked before writing, so with a limit of 500000 a file already
                    // at 500010 bytes rotates on the next record.
                    bool fileTooBig = base.Written > _maxFileSize;

                    // Written starts at 0, so the first call uses the existing file's length
                    // instead; a missing file also takes the rotation path, shifting older files
                    // up before a new one is opened.
                    if (!_initialized)
                    {
                        _initialized = true;

                        if (File.Exists(_logFiles[0]))
                        {
                            var fileInfo = new FileInfo(_logFiles[0]);
                            fileTooBig = fileInfo.Length > _maxFileSize;
                        }
                        else
                        {
                            fileTooBig = true;
                        }
                    }

                    PrepareFile(fileTooBig);

                    base.Publish(logRecord);
                    base.Flush();
                }
            }
            catch (Exception ex)
            {
                ReportException(ex);
            }
        }

        void PrepareFile(bool needRotation)
        {
            if (needRotation)
            {
                // close the current file first
                base.Close();

                // rotate all the files
                for (int i = _maxFileCount - 2; i >= 0; --i)
                {
                    // Going from the second-to-last index down moves each file up one slot before
                    // that slot is reused; with 20 files, Logging18 replaces the deleted Logging19
                    // and Logging00 becomes Logging01.
                    string source = _logFiles[i];

                    if (File.Exists(source))
                    {
                        string target = _logFiles[i + 1];

                        if (File.Exists(target))
                        {
                            File.Delete(target);
                        }

                        File.Move(source, target);
                    }
                }
            }

            // Output is null after rotation or a failed open, so index 0 is reopened here.
            if (base.Output == null)
            {
                OpenLogFile();
            }
        }

        void OpenLogFile()
        {
            try
            {
                Stream stream = GetFileStream(_logFiles[0]);
                // OpenWrite keeps existing content, so the position moves to the end to append.
                stream.Position = stream.Length;
                SetStream(stream);
            }
            catch (Exception ex)
            {
                ReportException(ex);
            }
        }

        Stream GetFileStream(string logFilePath)
            => File.OpenWrite(logFilePath);
    }
}

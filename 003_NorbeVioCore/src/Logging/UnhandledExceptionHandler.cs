/*
 * Records unhandled exceptions so they can be reported on a later run. HandleException logs the
 * exception and overwrites a single fatal-exception file with its text. CheckFatalExceptions later
 * turns that text into an error Status and deletes the file.
 */
using NorbeVio.Core.ExceptionHandling;
using NorbeVio.Core.Services.Device;
using System;
using System.IO;

using Xamarin.Forms;

namespace NorbeVio.Core.Logging
{
    public class UnhandledExceptionHandler
    {
        private static readonly string FatalExceptionFileDirectory = "exceptions";
        private static readonly string FatalExceptionFileName = "Fatal.txt";

        public static void HandleException(object exceptionObject, bool isTerminating)
        {
            Exception exception;
            // Non-Exception objects are wrapped so that logging and the file always receive an
            // Exception.
            if (exceptionObject is Exception) { exception = (Exception)exceptionObject; }
            else { exception = new WrappedException(exceptionObject); }

            Logger.Error(exception);

            // Both branches write the file, so the terminating flag does not change the outcome.
            if (isTerminating)
            {
                CreateFatalExceptionFile(exception);
            }
            else { CreateFatalExceptionFile(exception); }
        }

        public static Status CheckFatalExceptions()
        {
            var status = new Status();
            var fileSystem = DependencyService.Get<IFileSystemService>();
            var filePath = fileSystem.GetFilePath(FatalExceptionFileDirectory, FatalExceptionFileName);

            if (File.Exists(filePath))
            {
                var excText = File.ReadAllText(filePath);
                if (!string.IsNullOrEmpty(excText))
                {
                    status = new Status(ExceptionCode.UnknownFatalError, excText);
                }
                // Deleting after reading means each recorded crash is reported once; an empty file
                // is deleted without producing an error status.
                File.Delete(filePath);
            }
            return status;
        }

        private static void CreateFatalExceptionFile(Exception exception)
        {
            var fileSystem = DependencyService.Get<IFileSystemService>();
            // The file is truncated first, so only the most recent exception survives.
            var filePath = fileSystem.CreateOrTruncateFile(FatalExceptionFileDirectory, FatalExceptionFileName);
            File.AppendAllText(filePath, exception.ToString());
        }
    }

    public class WrappedException : Exception
    {
        public object ExceptionObject { get; }

        public WrappedException(object exceptionObject) : base("WrappedException")
        {
            this.ExceptionObject = exceptionObject;
        }

        public override string ToString()
        {
            // Appends the wrapped object's own text, or nothing when that object is null.
            return base.ToString() + Environment.NewLine + (ExceptionObject != null ? ExceptionObject.ToString() : "");
        }
    }
}

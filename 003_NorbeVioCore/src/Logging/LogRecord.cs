/*
 * Immutable snapshot of one log call: its kind, time, message, exception and the caller's file,
 * member and line. Logger fills it and LogFormatter reads it.
 */
using System;

namespace NorbeVio.Core.Logging
{
    public class LogRecord
    {
        public RecordType Type { get; }
        public DateTime Time { get; }
        public string Message { get; }
        public Exception Exception { get; }
        public string Source { get; }
        public string Method { get; }
        /// <summary>
        /// Negative values make LogFormatter leave the line number out.
        /// </summary>
        public int LineNumber { get; }

        public LogRecord(RecordType type, DateTime time, string message, Exception exception, string source, string method, int lineNumber)
        {
            this.Type = type;
            this.Time = time;
            this.Message = message;
            this.Exception = exception;
            this.Source = source;
            this.Method = method;
            this.LineNumber = lineNumber;
        }
    }
}

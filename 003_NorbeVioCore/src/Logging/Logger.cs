/*
 * Static logging front end over one shared handler that writes to rotating files in the logging
 * directory, 20 files of about 500000 bytes each. Every call builds a LogRecord from the local
 * time and the caller's file, member and line supplied by the compiler, then publishes it. The
 * Error overloads also send the record to App Center Crashes as a tracked error, while Warning,
 * Info and Debug stay local.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.AppCenter.Crashes;

namespace NorbeVio.Core.Logging
{
	public class Logger
	{
		public static readonly string LogFileDirectory = "logging";
		private static readonly int MaxLogFileCount = 20;
		private static readonly int MaxFileSize = 500000;

		/// <summary>
		/// This is built when the class is first used, which also creates the log directory, so
		/// anything it depends on must be ready before the first log call.
		/// </summary>
		private static Logger _logger = new Logger(new LogFileHandler(LogFileDirectory, MaxLogFileCount, MaxFileSize));

		private readonly ILogHandler _logHandler;

		private Logger(ILogHandler logHandler)
		{
			_logHandler = logHandler;
		}

		private void Write(LogRecord record)
		{
			_logHandler.Publish(record);
		}

		public static void Error(string message, [CallerFilePath] string source = null,
		                         [CallerMemberName] string method = null,
		                         [CallerLineNumber] int lineNumber = -1)
		{
			LogRecord log = GetLogRecord(RecordType.Error, message, null, source, method, lineNumber);
			_logger.Write(log);
			ReportToAppCenter(log);
		}

		public static void Error(Exception exception, [CallerFilePath] string source = null,
		                         [CallerMemberName] string method = null,
		                         [CallerLineNumber] int lineNumber = -1)
		{
			LogRecord log = GetLogRecord(RecordType.Error, null, exception, source, method, lineNumber);
			_logger.Write(log);
			ReportToAppCenter(log);
		}

		/// <summary>
		/// Entries in extraMessages are added to the App Center properties. A key equal to Time,
		/// Message, Source, Method or LineNumber is already present, so it makes the call throw
		/// ArgumentException after the record has been written to file.
		/// </summary>
		public static void Error(Exception exception, Dictionary<string, string> extraMessages, [CallerFilePath] string source = null,
								 [CallerMemberName] string method = null,
								 [CallerLineNumber] int lineNumber = -1)
		{
			LogRecord log = GetLogRecord(RecordType.Error, null, exception, source, method, lineNumber);
			_logger.Write(log);
			ReportToAppCenter(log, extraMessages);
		}

		public static void Error(string message, Exception exception, [CallerFilePath] string source = null,
		                         [CallerMemberName] string method = null,
		                         [CallerLineNumber] int lineNumber = -1)
		{
			LogRecord log = GetLogRecord(RecordType.Error, message, exception, source, method, lineNumber);
			_logger.Write(log);
			ReportToAppCenter(log);
		}

		public static void Warning(string message, [CallerFilePath] string source = null,
		                           [CallerMemberName] string method = null,
		                           [CallerLineNumber] int lineNumber = -1)
		{
			LogRecord log = GetLogRecord(RecordType.Warning, message, null, source, method, lineNumber);
			_logger.Write(log);
		}

		public static void Warning(Exception exception, [CallerFilePath] string source = null,
		                           [CallerMemberName] string method = null,
		                           [CallerLineNumber] int lineNumber = -1)
		{
			LogRecord log = GetLogRecord(RecordType.Warning, null, exception, source, method, lineNumber);
			_logger.Write(log);
		}

		public static void Warning(string message, Exception exception, [CallerFilePath] string source = null,
		                           [CallerMemberName] string method = null,
		                           [CallerLineNumber] int lineNumber = -1)
		{
			LogRecord log = GetLogRecord(RecordType.Warning, message, exception, source, method, lineNumber);
			_logger.Write(log);
		}

		public static void Debug(string message, [CallerFilePath] string source = null,
		                         [CallerMemberName] string method = null,
		                         [CallerLineNumber] int lineNumber = -1)
		{
			// The record is published, but LogStreamHandler skips Debug records, so nothing
			// reaches the file.
			LogRecord log = GetLogRecord(RecordType.Debug, message, null, source, method, lineNumber);
			_logger.Write(log);
		}

		public static void Info(string message, [CallerFilePath] string source = null,
		                        [CallerMemberName] string method = null,
		                        [CallerLineNumber] int lineNumber = -1)
		{
			LogRecord log = GetLogRecord(RecordType.Info, message, null, source, method, lineNumber);
			_logger.Write(log);
		}

		private static LogRecord GetLogRecord(RecordType type, string message, Exception exception, string source,
		                                      string method, int lineNumber)
		{
			// This is local time, which LogFormatter prints and ReportToAppCenter sends as text.
			DateTime time = DateTime.Now;
			LogRecord log = new LogRecord(type, time, message, exception, source, method, lineNumber);
			return log;
		}

		/// <summary>
		/// Switching off closes the current log file, and the next record after switching on
		/// reopens it.
		/// </summary>
		public static bool IsEnabled
		{
			get { return _logger._logHandler.IsEnabled; }
			set { _logger._logHandler.IsEnabled = value; }
		}

		private static void ReportToAppCenter(LogRecord record, Dictionary<string, string> extraMessages = null)
		{
			// TrackError takes an exception, so a message-only record is wrapped in a new
			// Exception carrying its text, or an empty text when both are null.
			Exception exc = record.Exception ?? new Exception(record.Message ?? "");
			const int TRUNCATE_AT = 125;

			var properties = new Dictionary<string, string>
			{
				{"Time", record.Time.ToString()},
				{"Message", record.Message},
			};

			var src = record.Source;
			// Only the last 125 characters of a long path are kept, so the file name survives: a
			// 200-character path keeps characters 75 to 199.
			if (!string.IsNullOrEmpty(src) && src.Length > TRUNCATE_AT)
			{
				src = src.Substring(src.Length - TRUNCATE_AT, TRUNCATE_AT);
			}
			properties.Add("Source", src);
			properties.Add("Method", record.Method);
			properties.Add("LineNumber", record.LineNumber.ToString());

			if (extraMessages != null)
			{
				foreach (var message in extraMessages) 
				{
					properties.Add(message.Key, message.Value);
				}
			}
			Crashes.TrackError(exc, properties);
		}
	}
}

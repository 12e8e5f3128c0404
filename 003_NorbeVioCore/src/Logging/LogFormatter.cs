/*
 * Turns a LogRecord into one line: time in the universal sortable pattern, type in brackets,
 * source label, then the message and any exception text.
 */
using System.Text.RegularExpressions;

namespace NorbeVio.Core.Logging
{
	public class LogFormatter
	{
		/// <summary>
		/// Keeps the file name without extension from a backslash path ending in .cs, in any case:
		/// a path ending in \Logging\Logger.cs gives Logger, and other paths are used whole.
		/// </summary>
		private Regex fileNameRegex = new Regex(@"^.*\\([^\\]+)\.cS$", RegexOptions.IgnoreCase);

		public string Format(LogRecord record)
		{
			return string.Format("{0} - [{1}] {2} : {3}{4}",
				record.Time.ToString("u"),
				record.Type,
				GetSource(record),
				GetMessage(record),
				System.Environment.NewLine);
		}

		protected string GetSource(LogRecord record)
		{
			string ret;

			if (string.IsNullOrEmpty(record.Source))
			{
				ret = "<N/A>";
			}
			else
			{
				Match match = fileNameRegex.Match(record.Source);
				ret = match.Success ? match.Groups[1].Value : record.Source;
			}

			if (!string.IsNullOrEmpty(record.Method))
			{
				ret += "." + record.Method;
			}

			// Negative line numbers, such as an explicit -1, leave the parenthesised number out.
			if (record.LineNumber >= 0)
			{
				ret += string.Format("({0})", record.LineNumber);
			}

			return ret;
		}

		protected string GetMessage(LogRecord record)
		{
			var msg = string.IsNullOrEmpty(record.Message) ? "" : record.Message;

			if (record.Exception != null)
			{
				return string.Format("{0}{1}{2}", msg, System.Environment.NewLine, record.Exception.ToString());
			}
			else
			{
				return msg;
			}
		}
	}
}

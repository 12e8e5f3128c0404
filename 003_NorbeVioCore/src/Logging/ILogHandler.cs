/*
 * A log sink that can be switched on and off, and the severities of records.
 */
namespace NorbeVio.Core.Logging
{
	public interface ILogHandler
	{
		bool IsEnabled { get; set; }

		void Publish(LogRecord logRecord);
	}

	public enum RecordType
	{
		Debug,
		Info,
		Warning,
		Error
	}
}

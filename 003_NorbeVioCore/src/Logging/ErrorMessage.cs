/*
 * Immutable carrier for an error text, optional details and an upload flag; the shorter
 * constructors chain to the full one, leaving Details null and the flag true unless given.
 */
namespace NorbeVio.Core.Logging
{
	public class ErrorMessage
	{
		public string Message { get; }
		public string Details { get; }
		public bool ErrorMessageUploadAvailable { get; }

		public ErrorMessage(string message)
			: this(message, null, true)
		{
		}

		public ErrorMessage(string message, string details) : this(message, details, true)
		{
		}

		public ErrorMessage(string message, bool uploadAvailable) : this(message, null, uploadAvailable)
		{
		}

		public ErrorMessage(string message, string details, bool uploadAvailable)
		{
			Message = message;
			Details = details;
			ErrorMessageUploadAvailable = uploadAvailable;
		}
	}
}

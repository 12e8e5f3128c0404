/*
 * Holds an operation's outcome as a code, with optional text and exception. Success means the code
 * is None, so no separate flag can disagree with it. A HandledHandymanException brings its own
 * code into the exception-only constructor, and any other exception becomes UnknownError.
 */
using System;

namespace NorbeVio.Core.ExceptionHandling
{
	public enum ExceptionCode
	{
		/// <summary>
		/// None is the only code that Success counts as success; every other value,
		/// CanceledOperation and UserCanceled included, reads as a failure.
		/// </summary>
		None,
		UnknownError,
		UnknownFatalError,
		FatalError,
		CanceledOperation,
		UserCanceled,
		ZipFilesError,
		FtpError,
		UploadFailed,
		FileWriteError,
		ServerCertificateValidationError,
		DigestValidationError,
		AuthenticationFailedException,
		ServiceNotAvailableException,
		NetworkException,
		MobileAuthorError,
		MobileCommunicationError,
		MobileServiceError,
		XmlGenerationTimeRegistrationTypeNone
	}

	/// <summary>
	/// The outcome of an operation: success, or the failure's code, description and exception.
	/// </summary>
	public class Status
	{
		public bool Success => ExceptionCode == ExceptionCode.None;
		public ExceptionCode ExceptionCode { get; }
		public string Description { get; }
		public Exception SourceException { get; }

		public Status()
		{
			ExceptionCode = ExceptionCode.None;
		}

		public Status(ExceptionCode exceptionCode, string description = null, Exception sourceException = null)
		{
			ExceptionCode = exceptionCode;
			// A given description wins; without one the exception's message is used, and with
			// neither the description stays null.
			Description = description ?? sourceException?.Message;
			SourceException = sourceException;
		}

		public Status(ExceptionCode exceptionCode, Exception sourceException)
			: this(exceptionCode, null, sourceException)
		{
		}

		public Status(Exception sourceException)
			: this((sourceException as HandledHandymanException)?.ExceptionCode ?? ExceptionCode.UnknownError, null, sourceException)
		{
		}
	}

	/// <summary>
	/// An error the app knows and reports with its own code.
	/// </summary>
	public class HandledHandymanException : Exception
	{
		public ExceptionCode ExceptionCode { get; }

		public HandledHandymanException(ExceptionCode exceptionCode, string message, Exception innerException = null)
			: base(message, innerException)
		{
			ExceptionCode = exceptionCode;
		}
	}
}

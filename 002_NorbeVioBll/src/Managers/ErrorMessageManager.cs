/*
 * Turns a failure, given either as a Status or as an exception, into a localized ErrorMessage by
 * mapping its ExceptionCode to a shared string and choosing which detail text goes with it. Both
 * public entry points feed the private code-based overload. The Status path takes its detail from
 * the source exception's ToString, and the exception path takes it from the exception itself.
 */
using NorbeVio.Core.ExceptionHandling;
using NorbeVio.Core.Logging;
using NorbeVio.Resource.LocalizedStrings;
using System;

namespace NorbeVio.Bll.Managers
{
    public class ErrorMessageManager
    {
        public static ErrorMessage GetErrorMessage(Status status)
        {
            return GetErrorMessage(status.ExceptionCode, GetStackTrace(status), status.Description);
        }

        public static ErrorMessage GetErrorMessage(Exception exception)
        {
            // Type pattern matching also accepts subclasses of HandledHandymanException. Any other
            // exception, including null, falls through and yields null, so callers must handle a
            // null result.
            switch (exception)
            {
                case HandledHandymanException exc:
                    return GetErrorMessage(exc.ExceptionCode, exc.ToString(), exc.Message);
            }

            return null;
        }

        /// <summary>
        /// Certificate, digest and unmapped codes share the unknown-error text and attach the stack
        /// trace. Fatal, authentication, service and network codes attach the description instead,
        /// and cancellation attaches no detail at all.
        /// </summary>
        private static ErrorMessage GetErrorMessage(ExceptionCode code, string stackTrace, string description)
        {
            switch (code)
            {
                case ExceptionCode.CanceledOperation:
                    return new ErrorMessage(SharedStrings.Error_CanceledOperation, false);

                case ExceptionCode.ZipFilesError:
                    return new ErrorMessage(SharedStrings.Error_ZipFilesError, stackTrace, false);

                case ExceptionCode.FtpError:
                    return new ErrorMessage(SharedStrings.Error_FTPError, stackTrace, false);

                case ExceptionCode.UnknownError:
                    return new ErrorMessage(SharedStrings.Error_UnknownError, stackTrace);

                case ExceptionCode.FatalError:
                    return new ErrorMessage(SharedStrings.Error_UnknownFatalError, description);

                case ExceptionCode.ServerCertificateValidationError:
                    return new ErrorMessage(SharedStrings.Error_UnknownError, stackTrace);

                case ExceptionCode.DigestValidationError:
                    return new ErrorMessage(SharedStrings.Error_UnknownError, stackTrace);

                case ExceptionCode.AuthenticationFailedException:
                    return new ErrorMessage(SharedStrings.Error_AuthenticationFailed, description, false);

                case ExceptionCode.ServiceNotAvailableException:
                    return new ErrorMessage(SharedStrings.Error_ServiceNotAvailable, description, false);

                case ExceptionCode.NetworkException:
                    return new ErrorMessage(SharedStrings.Error_UnknownError, description, false);

                default:
                    return new ErrorMessage(SharedStrings.Error_UnknownError, stackTrace);
            }
        }

        private static string GetStackTrace(Status status)
        {
            // A Status without a source exception gives null detail rather than an empty string.
            if (status.SourceException == null)
            {
                return null;
            }

            return status.SourceException.ToString();
        }
    }
}

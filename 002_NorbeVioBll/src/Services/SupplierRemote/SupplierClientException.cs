/*
 * Error type for supplier clients. It carries an ExceptionReason so callers can tell connection,
 * data and configuration failures apart, and each constructor sets Reason exactly once.
 */
using System;

namespace NorbeVio.Bll.Services.SupplierRemote
{
    public class SupplierClientException : Exception
    {
        public enum ExceptionReason
        {
            ConnectionFails,
            DataError,
            ConfigurationError,
        }

        public ExceptionReason Reason { get; }

        /// <summary>
        /// Without a message, Message falls back to the base Exception default text.
        /// </summary>
        public SupplierClientException(ExceptionReason reason)
        {
            Reason = reason;
        }

        public SupplierClientException(ExceptionReason reason, string message)
            : base(message)
        {
            Reason = reason;
        }

        public SupplierClientException(ExceptionReason reason, string message, Exception innerException)
            : base(message, innerException)
        {
            Reason = reason;
        }
    }
}

/*
 * Maps the reason carried by a SupplierClientException to a localized message for purchase order
 * sending, with separate texts for data, connection and configuration failures.
 */
using NorbeVio.Bll.Services.SupplierRemote;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.PurchaseOrderSend
{
    internal static class ErrorMessageProvider
    {
        public static string GetErrorDetailsText(SupplierClientException e)
        {
            switch (e.Reason)
            {
                case SupplierClientException.ExceptionReason.DataError:
                    return SharedStrings.PurchaseOrder_DataError;
                case SupplierClientException.ExceptionReason.ConnectionFails:
                    return SharedStrings.PurchaseOrder_ConnectionError;
                case SupplierClientException.ExceptionReason.ConfigurationError:
                    return SharedStrings.PurchaseOrder_ConfigurationError;
                // Any other reason value gets the generic unknown-error text rather than throwing.
                default:
                    return SharedStrings.Error_UnknownError;
            }
        }
    }
}

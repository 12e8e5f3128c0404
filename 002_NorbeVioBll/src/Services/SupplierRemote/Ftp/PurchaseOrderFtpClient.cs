/*
 * Connects the supplier formatters to an FTP server. SendOrder formats an order and uploads it;
 * the delivery-note methods list, download, parse and delete files in _subfolder. Each public
 * method opens its own PclFtpClient with the stored address and credentials and disposes it when
 * done. The constructor derives _deliveryNotePrefix once. Listing filters on that prefix and
 * strips it, and GetDeliveryNote and DeleteDeliveryNote add it back to the short name. Failures
 * surface as SupplierClientException, except in delete, which records the name as pending removal
 * in shared preferences.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Services.SupplierRemote.Format;
using NorbeVio.Core.Helpers.Xml;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Services.Ftp;
using NorbeVio.Resource.LocalizedStrings;
using FluentFTP;
using NorbeVio.Bll.SharedPreferences;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using static NorbeVio.Bll.Services.SupplierRemote.PurchaseOrderRequest;

namespace NorbeVio.Bll.Services.SupplierRemote.Ftp
{
    class PurchaseOrderFtpClient : IPurchaseOrderClient, IDeliveryNotesClient
    {
        private readonly ISupplierDataFormater _dataFormater;
        private readonly string _address;
        private readonly string _userName;
        private readonly string _password;
        private readonly string _subfolder;
        private readonly string _filePrefix;
        private readonly string _employeeBackofficeId;
        private readonly string _deliveryNotePrefix;
        private readonly Regex _filePrefixRegex = new Regex(@"([@][\d]+)");
        private readonly ISettingsManager _settingsManager;
        private readonly IEmployeeManager _employeeManager;
        private readonly ITerminologyManager _terminologyManager;
        private readonly ISharedPreferences _sharedPreferences;
        private readonly GrossistFtpInfo _grossistFtpInfo;
        private readonly InstillingerInfo _instillingerInfo;
        private readonly FtpFilePathProvider _ftpFilePathProvider;

        public PurchaseOrderFtpClient(
            ISupplierDataFormater dataFormater,
            FtpFilePathProvider ftpFilePathProvider,
            string address,
            string userName,
            string password,
            string subfolder,
            string filePrefix,
            string employeeBackofficeId,
            ISettingsManager settingsManager,
            IEmployeeManager employeeManager,
            ITerminologyManager terminologyManager,
            GrossistFtpInfo grossistFtpInfo,
            InstillingerInfo instillingerInfo,
            ISharedPreferences sharedPreferences)
        {
            _dataFormater = dataFormater;
            _ftpFilePathProvider = ftpFilePathProvider;
            _address = address;
            _userName = userName;
            _password = password;
            _subfolder = subfolder;
            _filePrefix = filePrefix;
            _employeeBackofficeId = employeeBackofficeId;
            _settingsManager = settingsManager;
            _employeeManager = employeeManager;
            _terminologyManager = terminologyManager;
            _grossistFtpInfo = grossistFtpInfo;
            _instillingerInfo = instillingerInfo;
            _sharedPreferences = sharedPreferences;
            // Computed once here, so _filePrefix and _employeeBackofficeId must already be
            // assigned.
            _deliveryNotePrefix = GetDeliveryNotePrefix();
        }

        public async Task<ICollection<DeliveryNoteRef>> GetDeliveryNotesAsync()
        {
            using (var ftpClient = new PclFtpClient())
            {
                try
                {
                    await ftpClient.ConnectAsync(_address, _userName, _password);
                    // Only bare file names are kept, and files not starting with the prefix are
                    // dropped; with an empty prefix every file passes.
                    var notes = (await ftpClient.GetFilesAsync(_subfolder))
                        .Select(name => new DeliveryNoteRef(Path.GetFileName(name)))
                        .Where(deliveryNote => deliveryNote.Name.StartsWith(_deliveryNotePrefix))
                        .ToList();

                    // An empty _filePrefix also gives an empty derived prefix, so there is nothing
                    // to strip.
                    if (!string.IsNullOrEmpty(_filePrefix))
                    {
                        RemovePrefixes(notes);
                    }

                    return notes;
                }
                catch (Exception e)
                {
                    // Compares the exception text exactly. Any other failure, including a failed
                    // listing, is reported as no response.
                    if (e.Message == "Login incorrect.")
                    {
                        throw new SupplierClientException(SupplierClientException.ExceptionReason.ConnectionFails,
                            SharedStrings.FtpConnectionFailMessage_UnknownCredentials, e);
                    }
                    else
                    {
                        throw new SupplierClientException(SupplierClientException.ExceptionReason.ConnectionFails,
                            SharedStrings.FtpConnectionFailMessage_NoResponse, e);
                    }
                }
            }
        }

        private void RemovePrefixes(List<DeliveryNoteRef> noteRefs)
        {
            foreach (var deliveryNote in noteRefs)
            {
                // Strips as many characters as the resolved _deliveryNotePrefix has.
                deliveryNote.Name = deliveryNote.Name.Remove(0, _deliveryNotePrefix.Length);
            }
        }

        /// <summary>
        /// Examples with back office id "123": "FS@6_" gives "FS000123_"; "FS@2_" gives "FS123_",
        /// since longer ids are not cut; "FS@_" gives "FS123_"; a prefix without @ comes back
        /// unchanged.
        /// </summary>
        private string GetDeliveryNotePrefix()
        {
            var match = _filePrefixRegex.Match(_filePrefix);
            string replacement = _employeeBackofficeId;

            if (match.Success)
            {
                // If there is a specific number of digits for the back office id, we enforce it by adding zeroes at the beginning if needed
                int requestedDigitsFormat = Int32.Parse(match.Value.Remove(0, 1));
                int backOfficeIdNumberOfDigits = _employeeBackofficeId.Length;
                if (backOfficeIdNumberOfDigits < requestedDigitsFormat)
                {
                    int numberOfZeroesToAdd = requestedDigitsFormat - backOfficeIdNumberOfDigits;
                    replacement = new string('0', numberOfZeroesToAdd) + _employeeBackofficeId;
                }

                return _filePrefix.Replace(match.Value, replacement);
            }

            return _filePrefix.Contains("@") ? _filePrefix.Replace("@", replacement) : _filePrefix;
        }

        public async Task SendOrder(OrderInfo orderInfo)
        {
            var clientRequestHelper = new SupplierClientRequestHelper(_settingsManager, _employeeManager, _terminologyManager);

            var purchaseOrderRequest = new PurchaseOrderRequest()
            {
                Order = orderInfo,
                Instillinger = _instillingerInfo,
                GrossistFtp = _grossistFtpInfo
            };

            clientRequestHelper.PrepareHandymanXmlLabels(purchaseOrderRequest);
            purchaseOrderRequest.PrepareStringValues();

            // Formatting happens before connecting, so a formatter exception such as
            // NotSupportedException reaches the caller unwrapped.
            string formatedOrder = await _dataFormater.FormatOrderData(purchaseOrderRequest);

            using (var ftpClient = new PclFtpClient())
            {
                // Orders are sent as UTF-8 bytes, while delivery notes are read back as
                // ISO-8859-1.
                byte[] byteData = Encoding.UTF8.GetBytes(formatedOrder);

                try
                {
                    await ftpClient.ConnectAsync(_address, _userName, _password);
                    // The data is first written under a temporary name and then moved, so the
                    // final path appears only after the whole upload has been written.
                    if (_ftpFilePathProvider.TemporaryFileCreationNeeded)
                    {
                        string tempFilePath = _ftpFilePathProvider.GetTemporaryFilePath(orderInfo.CustomerNumber, orderInfo.UnikID);
                        await ftpClient.UploadAsync(byteData, tempFilePath, FtpRemoteExists.Overwrite);

                        string filePath = _ftpFilePathProvider.GetFilePath(orderInfo.CustomerNumber, orderInfo.UnikID);

                        bool errorOccured = false;
                        try
                        {
                            // The failure is only recorded here; the cleanup delete and the
                            // IOException come after the catch.
                            await ftpClient.MoveFileAsync(tempFilePath, filePath);
                        }
                        catch(Exception)
                        {
                            // A failed move removes the temporary file and then reports an
                            // upload failure.
                            errorOccured = true;
                        }

                        if (errorOccured)
                        {
                            // If this delete also fails, its exception replaces the IOException.
                            await ftpClient.DeleteFileAsync(tempFilePath);
                            throw new IOException("Unable to move temporary file to its final path on FTP.");
                        }
                    }
                    else
                    {
                        string filePath = _ftpFilePathProvider.GetFilePath(orderInfo.CustomerNumber, orderInfo.UnikID);
                        await ftpClient.UploadAsync(byteData, filePath, FtpRemoteExists.Overwrite);
                    }
                }
                catch (Exception e)
                {
                    // Failures in connect, upload, move or cleanup, including the IOException
                    // above, all become ConnectionFails.
                    throw new SupplierClientException(SupplierClientException.ExceptionReason.ConnectionFails, "Unable to upload data to FTP.", e);
                }
            }
        }

        public async Task<DeliveryNoteModel> GetDeliveryNote(string name)
        {
            using (var ftpClient = new PclFtpClient())
            {
                byte[] result;
                try
                {
                    await ftpClient.ConnectAsync(_address, _userName, _password);
                    // The short name from GetDeliveryNotesAsync gets the prefix back to form the
                    // full remote path.
                    result = await ftpClient.DownloadAsync(Path.Combine(_subfolder, _deliveryNotePrefix + name));
                }
                catch (Exception e)
                {
                    throw new SupplierClientException(SupplierClientException.ExceptionReason.ConnectionFails, "Unable to load data from FTP.", e);
                }

                // Parsing is kept apart from the transfer, so transport failures become
                // ConnectionFails and content failures become DataError.
                try
                {
                    var content = Encoding.GetEncoding("ISO-8859-1").GetString(result, 0, result.Length);
                    DeliveryNoteModel note = _dataFormater.LoadDeliveryNote(content);
                    VerifyDeliveryNote(note);
                    return note;
                }
                catch(SupplierClientException)
                {
                    // Errors the formatter or VerifyDeliveryNote already classified, such as a
                    // missing header, pass through with their own reason and message.
                    throw;
                }
                catch (Exception e)
                {
                    throw new SupplierClientException(SupplierClientException.ExceptionReason.DataError, "Unable to parse 'Delivery note' data from FTP. The file is corrupted/wrong format.", e);
                }
            }
        }

        public async Task DeleteDeliveryNote(string name, int supplierConnectionId)
        {
            string remotePath = Path.Combine(_subfolder, _deliveryNotePrefix + name);
            using (var ftpClient = new PclFtpClient())
            {
                try
                {
                    await ftpClient.ConnectAsync(_address, _userName, _password);

                    // A file that is already gone returns early and leaves any pending-removal
                    // entry for this name unchanged.
                    if (!await ftpClient.FileExistsAsync(remotePath))
                    {
                        return;
                    }

                    await ftpClient.DeleteFileAsync(remotePath);

                    // We removed delivery note from FTP. We remove it from cache 'ToDeleteOnFtp' to avoid to delete cache good delivery note.
                    _sharedPreferences.DeleteDeliveryNotePendingRemoval(supplierConnectionId, name);
                }
                catch (Exception e)
                {
                    // Failures are logged rather than thrown, so the caller sees no exception from
                    // a failed delete.
                    Logger.Warning(e);
                    // We couldn't remove delivery note from FTP, cache it (if we already cached it, anyway replace is made).
                    _sharedPreferences.AddDeliveryNotePendingRemoval(supplierConnectionId, name);
                }
            }
        }

        /// <summary>
        /// Rejects a null note, a note with no items, or any item that lacks both an item number
        /// and a description. The CSV parsers here always give at least a single space as the
        /// description, so only XML-parsed items can fail the per-item test, for example a
        /// serial-number line with no description text.
        /// </summary>
        private void VerifyDeliveryNote(DeliveryNoteModel model)
        {
            bool deliveryNoteCorrupted = false;

            if (model == null)
            {
                deliveryNoteCorrupted = true;
            }
            else if (model.Items.Count == 0)
            {
                deliveryNoteCorrupted = true;
            }
            else
            {
                foreach (var item in model.Items)
                {
                    if (string.IsNullOrEmpty(item.ItemNumber) && string.IsNullOrEmpty(item.Description))
                    {
                        deliveryNoteCorrupted = true;
                        break;
                    }
                }
            }

            if (deliveryNoteCorrupted)
            {
                throw new SupplierClientException(SupplierClientException.ExceptionReason.DataError, "Unable to parse 'Delivery note' data from FTP. The file is corrupted/wrong format.");
            }
        }
    }
}

/*
 * Wraps FluentFTP's AsyncFtpClient. Every method uses the _client field that ConnectAsync sets,
 * with no null check, so a call before ConnectAsync or after Dispose throws
 * NullReferenceException. UploadAsync and MoveFileAsync turn failure results into exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FluentFTP;

namespace NorbeVio.Core.Services.Ftp
{
    /// <summary>
    /// Task-based FTP client over one connection, opened by ConnectAsync and closed on Dispose.
    /// The host may carry a port ("127.0.0.1:2122"); without one the FTP port is used.
    /// </summary>
    public class PclFtpClient : IDisposable
    {
        private AsyncFtpClient _client;

        public async Task ConnectAsync(string host, string userName, string password)
        {
            // Connecting again disposes the previous client first, so only one connection is held
            // at a time.
            _client?.Dispose();
            var address = host.Split(':');
            // For "host:2122" the split gives ["host", "2122"] and port 2122. Port 0 leaves the
            // choice to FluentFTP, and a part after the colon that is not a number makes int.Parse
            // throw.
            _client = new AsyncFtpClient(address[0], userName, password, address.Length > 1 ? int.Parse(address[1]) : 0);
            await _client.Connect();
        }

        public async Task<IEnumerable<string>> GetFilesAsync(string folder)
        {
            var listing = await _client.GetListing(folder);
            // Only plain files are returned, as full paths; directories and links in the listing
            // are dropped.
            return listing.Where(item => item.Type == FtpObjectType.File).Select(item => item.FullName).ToList();
        }

        public async Task UploadAsync(byte[] data, string remotePath, FtpRemoteExists existsMode)
        {
            // The final true lets FluentFTP create missing remote folders. A Skipped status, which
            // the exists mode can cause, is not treated as a failure.
            var status = await _client.UploadBytes(data, remotePath, existsMode, true);
            if (status == FtpStatus.Failed)
            {
                throw new InvalidOperationException("Upload of " + remotePath + " failed.");
            }
        }

        public async Task MoveFileAsync(string path, string destination)
        {
            if (!await _client.MoveFile(path, destination))
            {
                throw new InvalidOperationException("Move of " + path + " to " + destination + " failed.");
            }
        }

        public Task DeleteFileAsync(string path)
        {
            return _client.DeleteFile(path);
        }

        public Task<byte[]> DownloadAsync(string path)
        {
            return _client.DownloadBytes(path, default);
        }

        public Task<bool> FileExistsAsync(string path)
        {
            return _client.FileExists(path);
        }

        public void Dispose()
        {
            _client?.Dispose();
            // Clearing the field makes a second Dispose do nothing.
            _client = null;
        }
    }
}

using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using FluentFTP;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.ExceptionHandling;
using NorbeVio.Core.Logging;
using static NorbeVio.Core.ExceptionHandling.Status;

namespace NorbeVio.Bll.Managers
{
    /// <summary>
    /// Uploads one file per call over a fresh FTP connection, then always disconnects.
    /// NORBEVIO_SUPPORT_FTP (ftp://user:password@host:port), when set, replaces the fixed address and login.
    /// </summary>
    public class FtpManager : IFtpManager
    {
        private const string FtpAddress = "upload.ftphost.example";
        private const string FtpUser = "<ftp-user>";
        private const string FtpPassword = "<ftp-password>";
        private static readonly Uri SupportFtp = new Uri(Environment.GetEnvironmentVariable("NORBEVIO_SUPPORT_FTP")
            ?? "ftp://" + Uri.EscapeDataString(FtpUser) + ":" + Uri.EscapeDataString(FtpPassword) + "@" + FtpAddress);

        public async Task<Status> UploadFile(string filePath, string remoteDirectory, string remoteFileName, IProgress<double> progress, CancellationToken token)
        {
            using (var ftpClient = new AsyncFtpClient())
            {
                try
                {
                    var login = SupportFtp.UserInfo.Split(':');
                    ftpClient.Host = SupportFtp.Host;
                    ftpClient.Port = SupportFtp.Port;
                    ftpClient.Credentials = new NetworkCredential(Uri.UnescapeDataString(login[0]), Uri.UnescapeDataString(login[1]));
                    await ftpClient.Connect(token);

                    // A null or empty directory uploads into the login directory; otherwise the
                    // directory is created before changing into it.
                    if (!string.IsNullOrEmpty(remoteDirectory))
                    {
                        await ftpClient.CreateDirectory(remoteDirectory, token);
                        await ftpClient.SetWorkingDirectory(remoteDirectory, token);
                    }

                    // Overwrites an existing remote file, creates missing directories, and checks
                    // the checksum after upload.
                    var result = await ftpClient.UploadFile(filePath, remoteFileName, FtpRemoteExists.Overwrite, true, FtpVerify.OnlyVerify, new Progress<FtpProgress>(p => progress?.Report(p.Progress)), token);
                    if (result == FtpStatus.Success)
                    {
                        return new Status();
                    }
                    // A false result returns a failure status without deleting the remote file,
                    // unlike the exception path.
                    return new Status(ExceptionCode.UploadFailed);
                }
                catch (Exception ex)
                {
                    // A partly written remote file is removed before returning. Cancellation
                    // reports UserCanceled; every other error reports UploadFailed.
                    await DeleteFile(ftpClient, remoteFileName);
                    return new Status(IsTaskCanceledExceptionCause(ex) ? ExceptionCode.UserCanceled : ExceptionCode.UploadFailed, ex);
                }
                finally
                {
                    if (ftpClient.IsConnected)
                    {
                        await ftpClient.Disconnect();
                    }
                }
            }
        }

        private static bool IsTaskCanceledExceptionCause(Exception ex)
        {
            for (var e = ex; e != null; e = e.InnerException)
            {
                if (e is OperationCanceledException)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Best-effort cleanup: errors are only logged, so the original upload failure is still the
        /// status returned.
        /// </summary>
        private async Task DeleteFile(AsyncFtpClient ftpClient, string remoteFileName)
        {
            try
            {
                if (await ftpClient.FileExists(remoteFileName))
                {
                    await ftpClient.DeleteFile(remoteFileName);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}

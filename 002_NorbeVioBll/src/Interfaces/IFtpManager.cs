/*
 * Uploads one local file to a remote directory under a remote name, reports progress as a double,
 * takes a CancellationToken and returns a Status.
 */
using NorbeVio.Core.ExceptionHandling;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace NorbeVio.Bll.Interfaces
{
    public interface IFtpManager
    {
        Task<Status> UploadFile(string filePath, string remoteDirectory, string remoteFileName, IProgress<double> progress, CancellationToken token);
    }
}

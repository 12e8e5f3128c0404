/*
 * Processes a sequence of ExternalFile items asynchronously as one batch.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorbeVio.Services.ExternalFileReceiver
{
	public interface IExternalFileReceiverService
    {
        Task ProcessFiles(IEnumerable<ExternalFile> files);
    }
}

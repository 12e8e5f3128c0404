/*
 * Writes a text and a URI over NFC with a cancellation token and an optional timeout, returning a
 * bool result. It also reports whether a write is in progress.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace NorbeVio.Services.Nfc
{
    public interface INfcListenerService
    {
        bool IsWriteInProgress { get; }
        Task<bool> WriteString(string text, string uri, CancellationToken token, TimeSpan? timeOut = null);
    }
}

/*
 * NFC entry point that receives its dialog and listener services through Init. It then scans a
 * string, returning a ScanResult, or writes data with a URI and returns a bool.
 */
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using System.Threading.Tasks;

namespace NorbeVio.Services.Nfc
{
    public interface INfcService
    {
        void Init(IDialogService dialogService, INfcListenerService nfcListenerService);
        Task<ScanResult> ScanString();
        Task<bool> WriteString(string data, string uri);
    }
}

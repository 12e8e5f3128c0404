/*
 * Declares a single asynchronous operation that clears cookies and returns a Task.
 */
using System.Threading.Tasks;

namespace NorbeVio.Core.Services.Device
{
    public interface ICookieService
    {
        Task ClearCookies();
    }
}

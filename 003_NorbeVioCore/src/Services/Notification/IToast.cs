/*
 * Declares one asynchronous method that shows a message string as a toast.
 */
using System.Threading.Tasks;

namespace NorbeVio.Core.Services.Notification
{
	public interface IToast
    {
        Task Show(string message);
    }
}

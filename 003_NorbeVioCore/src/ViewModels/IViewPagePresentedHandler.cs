/*
 * Declares one parameterless asynchronous hook that returns a Task.
 */
using System.Threading.Tasks;

namespace NorbeVio.Core.ViewModels
{
	public interface IViewPagePresentedHandler
	{
		Task OnPagePresented ();
	}
}

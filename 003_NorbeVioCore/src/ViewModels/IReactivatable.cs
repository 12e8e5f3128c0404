/*
 * Declares one asynchronous, parameterless reactivation method that returns a Task.
 */
using System.Threading.Tasks;

namespace NorbeVio.Core.ViewModels
{
	public interface IReactivatable
	{
		Task ReactivateAsync();
	}
}

/*
 * Receives a class-typed result through ReactivateAsync; TResult is contravariant.
 */
using System.Threading.Tasks;

namespace NorbeVio.Core.ViewModels
{
	public interface IAcceptsResult<in TResult> where TResult: class
	{
		Task ReactivateAsync(TResult result);
	}
}

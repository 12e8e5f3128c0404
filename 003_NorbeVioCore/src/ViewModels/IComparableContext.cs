/*
 * Declares one check of whether another context object is interchangeable with this one.
 */
namespace NorbeVio.Core.ViewModels
{
	public interface IComparableContext
	{
		bool IsInterchangeableWith(object otherContext);
	}
}

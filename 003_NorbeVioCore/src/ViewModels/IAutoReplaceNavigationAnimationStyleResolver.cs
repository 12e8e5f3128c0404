/*
 * Maps a new context object to a NavigationAnimationStyle through one method.
 */
using NorbeVio.Core.Navigation;

namespace NorbeVio.Core.ViewModels
{
	public interface IAutoReplaceNavigationAnimationStyleResolver
	{
		NavigationAnimationStyle ResolveAutoReplaceNavigationAnimationStyle(object newContext);
	}
}

/*
 * Lets a module register its own types into the Unity container.
 */
using Unity;

namespace NorbeVio.Core.Composition
{
	public interface IComponentRegistration
	{
		void InitializeModule(UnityContainer container);
	}
}

/*
 * Changes Json.NET's default contract building so that a concrete type with public constructors
 * but no parameterless one is created by resolving it from the container. All other types keep
 * Json.NET's default creation.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Serialization;

namespace NorbeVio.Core.Composition
{
	/// <summary>
	/// Lets Json.NET build objects that have no parameterless constructor through the container.
	/// </summary>
	public class DependencyContractResolver : DefaultContractResolver
	{
		private readonly IContainer _container;

		public DependencyContractResolver(IContainer container)
		{
			_container = container;
		}

		protected override JsonObjectContract CreateObjectContract(Type objectType)
		{
			var contract = base.CreateObjectContract(objectType);

			// An interface, an abstract class or a class with a public no-argument constructor is
			// skipped here.
			if (!objectType.IsAbstract && !objectType.IsInterface && objectType.GetConstructor(Type.EmptyTypes) == null
				&& objectType.GetConstructors().Any())
			{
				contract.DefaultCreator = () => _container.Resolve(objectType);
			}

			return contract;
		}
	}
}

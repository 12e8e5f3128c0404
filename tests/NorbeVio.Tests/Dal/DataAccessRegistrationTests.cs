/*
 * Checks that every repository the data-access module registers resolves from a container built
 * with the core and data-access modules, and resolves as exactly its mapped class. A bare
 * container given only the data-access module lists the registrations. TryResolve reports each
 * problem as text, and all problems are joined into one assertion.
 */
using System;
using System.Linq;
using NorbeVio.Core;
using NorbeVio.Core.Composition;
using NorbeVio.Core.Navigation;
using NorbeVio.Dal;
using NorbeVio.Tests.Schema;
using Unity;
using Xunit;

namespace NorbeVio.Tests.Dal
{
    [Collection(TestDatabase.Collection)]
    public class DataAccessRegistrationTests
    {
        [Fact]
        public void EveryRegisteredRepositoryResolvesThroughTheCoreContainer()
        {
            var wrapper = new UnityContainerWrapper();
            // Only the core and data-access modules are initialized, so every repository must
            // resolve without any business-logic or upper-part services.
            wrapper.Initialize(new CoreRegistration(wrapper), new DataAccessRegistration());

            var listing = new UnityContainer();
            new DataAccessRegistration().InitializeModule(listing);
            // The container's own IUnityContainer entry is skipped because it is not a repository.
            var registrations = listing.Registrations
                .Where(r => r.RegisteredType != typeof(IUnityContainer))
                .ToList();

            // Stops the test from passing with nothing checked if the module registers nothing.
            Assert.NotEmpty(registrations);
            var failures = registrations
                .Select(r => (r.RegisteredType, error: TryResolve(wrapper, r.RegisteredType, r.MappedToType)))
                .Where(result => result.error != null)
                .Select(result => result.RegisteredType.Name + ": " + result.error)
                .ToList();
            ((IDisposable)wrapper.Resolve<INavigationService>()).Dispose();
            // The joined failures are the assert message. The navigation service above is disposed
            // first so it is released even on failure.
            Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures));
        }

        /// <summary>
        /// Returns null when the registered type resolves to exactly its mapped class. Otherwise it
        /// returns "resolved to null", "resolved to" with the actual class name, or the exception's
        /// message.
        /// </summary>
        private static string TryResolve(UnityContainerWrapper wrapper, Type registeredType, Type mappedToType)
        {
            try
            {
                var resolved = wrapper.Resolve(registeredType);
                return resolved == null ? "resolved to null"
                    : resolved.GetType() != mappedToType ? "resolved to " + resolved.GetType().Name
                    : null;
            }
            catch (Exception e)
            {
                // The innermost exception's message is used because it names the real cause.
                return e.GetBaseException().Message;
            }
        }
    }
}

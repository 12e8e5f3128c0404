/*
 * Checks that every type the business-logic module registers resolves from a fully built core
 * container as exactly the class it is mapped to. The real container is the UnityContainerWrapper
 * given the core, data-access and business-logic modules plus UpperPartServices. A second, bare
 * UnityContainer gets only the business-logic module and serves as the list of types to check.
 * TryResolve turns each resolution into null or an error text, and all errors go into one
 * assertion message so a single run reports every broken registration.
 */
using System;
using System.Linq;
using System.Reflection;
using NorbeVio.Bll;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core;
using NorbeVio.Core.Composition;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.Services.Map;
using NorbeVio.Dal;
using NorbeVio.Tests.Schema;
using Unity;
using Xunit;

namespace NorbeVio.Tests.Bll
{
    /// <summary>
    /// Tests in one xUnit collection run one after another, so this test never runs alongside
    /// others that use the shared test database.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class BusinessLogicRegistrationTests
    {
        [Fact]
        public void EveryRegisteredClassResolvesThroughTheCoreContainer()
        {
            var wrapper = new UnityContainerWrapper();
            // UpperPartServices supplies ISyncHelper and IMapService, which business-logic types
            // take but which none of these modules register.
            wrapper.Initialize(new CoreRegistration(wrapper), new DataAccessRegistration(), new BusinessLogicRegistration(), new UpperPartServices());

            // This container is never resolved from. It only shows which types the business-logic
            // module adds by itself, apart from the core and data-access registrations.
            var listing = new UnityContainer();
            new BusinessLogicRegistration().InitializeModule(listing);
            // Unity lists its own IUnityContainer registration in every container, so it is
            // removed because it is not the module's.
            var registrations = listing.Registrations
                .Where(r => r.RegisteredType != typeof(IUnityContainer))
                .ToList();

            // Stops the test from passing with nothing checked if the module ever registers
            // nothing.
            Assert.NotEmpty(registrations);
            var failures = registrations
                .Select(r => (r.RegisteredType, error: TryResolve(wrapper, r.RegisteredType, r.MappedToType)))
                .Where(result => result.error != null)
                .Select(result => result.RegisteredType.Name + ": " + result.error)
                .ToList();
            ((IDisposable)wrapper.Resolve<INavigationService>()).Dispose();
            // The navigation service is disposed just above, before this assert, so it is released
            // even when the check fails.
            Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures));
        }

        /// <summary>
        /// Services the Bll managers take from the parts above it (Sync's ISyncHelper, the app's
        /// IMapService); here they are only injected, never called.
        /// </summary>
        internal class UpperPartServices : IComponentRegistration
        {
            /// <summary>
            /// Registers instances, so every consumer gets the same proxy, and any call on it
            /// throws.
            /// </summary>
            public void InitializeModule(UnityContainer container)
            {
                // DispatchProxy.Create builds an object that implements the interface and sends
                // every call to NotCalled.Invoke.
                container.RegisterInstance(DispatchProxy.Create<ISyncHelper, NotCalled>());
                container.RegisterInstance(DispatchProxy.Create<IMapService, NotCalled>());
            }
        }

        public class NotCalled : DispatchProxy
        {
            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                throw new NotSupportedException(targetMethod.Name);
            }
        }

        /// <summary>
        /// Returns null on success. The type check uses exact equality, so a subclass of the mapped
        /// class also fails, for example as "resolved to X" when it is named X.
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
                // The innermost exception is used because its message names the real cause instead
                // of the container's wrapping error.
                return e.GetBaseException().Message;
            }
        }
    }
}

using System;
using System.Linq;
using NorbeVio.Core;
using NorbeVio.Core.Composition;
using NorbeVio.Dal;
using Unity;
using Xunit;

namespace NorbeVio.Tests.Dal
{
    public class DataAccessRegistrationTests
    {
        [Fact]
        public void EveryRegisteredRepositoryResolvesThroughTheCoreContainer()
        {
            var wrapper = new UnityContainerWrapper();
            wrapper.Initialize(new CoreRegistration(wrapper), new DataAccessRegistration());

            var listing = new UnityContainer();
            new DataAccessRegistration().InitializeModule(listing);
            var registrations = listing.Registrations
                .Where(r => r.RegisteredType != typeof(IUnityContainer))
                .ToList();

            Assert.True(registrations.Count > 140, registrations.Count.ToString());
            var failures = registrations
                .Select(r => (r.RegisteredType, error: TryResolve(wrapper, r.RegisteredType, r.MappedToType)))
                .Where(result => result.error != null)
                .Select(result => result.RegisteredType.Name + ": " + result.error)
                .ToList();
            Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures));
        }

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
                return e.GetBaseException().Message;
            }
        }
    }
}

/*
 * Registers the core services in a Unity container. The messenger, dialog, state persistence and
 * navigation services are built once here and registered with ContainerControlledLifetimeManager,
 * so every resolve returns that same object. The document converter and cache are registered as
 * types and use Unity's default transient lifetime, which gives a new object on each resolve. The
 * wrapper from the constructor is passed to three of these services.
 */
using NorbeVio.Core.Composition;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Core.CacheProvider;
using NorbeVio.Core.Services.DocumentConverter;
using Unity;
using Unity.Lifetime;

namespace NorbeVio.Core
{
    public class CoreRegistration : IComponentRegistration
    {
        private readonly UnityContainerWrapper _wrapper;

        public CoreRegistration(UnityContainerWrapper wrapper)
        {
            _wrapper = wrapper;
        }

        public void InitializeModule(UnityContainer container)
        {
            container
                .RegisterInstance<IMessenger>(new Messenger(), new ContainerControlledLifetimeManager())
                .RegisterInstance<IDialogService>(new DialogService(_wrapper, SharedStrings.Common_OK), new ContainerControlledLifetimeManager())
                .RegisterInstance<IStatePersistenceService>(new StatePersistenceService(new DependencyContractResolver(_wrapper)), new ContainerControlledLifetimeManager())
                .RegisterInstance<INavigationService>(new NavigationService(_wrapper), new ContainerControlledLifetimeManager())
                .RegisterType<IDocumentConverterService, DocumentConverterService>()
                .RegisterType<ICache, ConcurrentMemoryCache>();
        }
    }
}

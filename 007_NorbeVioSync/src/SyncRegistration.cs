/*
 * Registers SyncManager and SyncHelper as the implementations Unity returns for ISyncManager and
 * ISyncHelper; without a lifetime manager, each resolve gets a new instance.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Composition;
using NorbeVio.Sync.Helpers;
using NorbeVio.Sync.Interfaces;
using Unity;

namespace NorbeVio.Sync
{
    public class SyncRegistration : IComponentRegistration
    {
        #region Public Methods

        public void InitializeModule(UnityContainer container)
        {
            container.RegisterType<ISyncManager, SyncManager>();

            container.RegisterType<ISyncHelper, SyncHelper>();
        }

        #endregion
    }
}

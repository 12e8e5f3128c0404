/*
 * Wraps a wholesaler store model for binding, copying its Id and a label that prefixes the name
 * with the wholesaler id when one is present.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.PurchaseOrderSend
{
    public class PurchaseOrderWholesalerStore : ViewModelBase
    {
        private string _DisplayName;
        public string DisplayName
        {
            get => _DisplayName;
            set => SetField(ref _DisplayName, value);
        }
        /// <summary>
        /// Nullable, so a store built from a null model keeps Id null rather than 0.
        /// </summary>
        private int? _Id;
        public int? Id
        {
            get => _Id;
            set => SetField(ref _Id, value);
        }

        public WholesalerStoreModel WholesalerStore { get; private set;}

		public PurchaseOrderWholesalerStore(WholesalerStoreModel wholesalerStore) : base()
		{
			WholesalerStore = wholesalerStore;
			if(WholesalerStore!=null)
			{
				Id = WholesalerStore.Id;
				// Unlike the project wrapper, a null Name with no wholesaler id leaves DisplayName
				// null.
				DisplayName = string.IsNullOrEmpty(WholesalerStore.WholesalerId)?
					WholesalerStore.Name:
					$"{WholesalerStore.WholesalerId} - {WholesalerStore.Name}";
			}
		}
	}
}

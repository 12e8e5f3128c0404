/*
 * Shows one row of the user's own store. Its text is the stock quantity followed by a formatted
 * unit name, and a flag marks items bought in packages larger than one.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Content.MaterialSearch.Base;

namespace NorbeVio.Content.MaterialSearch.OwnStore
{
    public class OwnStoreItemViewModel : BaseMaterialSearchItemViewModel
    {
        public OwnStoreItemViewModel(
            OwnStoreItemModel model,
            OwnStoreViewModel parent) : base(model, parent)
        {
        }

        public string QuantityText
        {
            get { return $"{((OwnStoreItemModel)Inner).Quantity} {TextFormatters.GetMaterialUnitForUI(((OwnStoreItemModel)Inner).Units, false)}"; }
        }

        public bool IsAvailableInPackage
        {
            // A PurchaseUnit of 1 or less gives false, and 6 gives true.
            get { return Inner.PurchaseUnit > 1; }
        }
    }
}

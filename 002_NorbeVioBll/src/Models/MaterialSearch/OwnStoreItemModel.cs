/*
 * Own-store search result that adds the stock quantity; its cast holds because Entity is set only
 * from a VMaterialSearchOwnStore.
 */
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models.MaterialSearch
{
    public class OwnStoreItemModel :BaseMaterialSearchItemModel
    {
        public OwnStoreItemModel(VMaterialSearchOwnStore entity) : base(entity)
        {
        }

        public string Units => Entity.Enhet;
        public double Quantity => ((VMaterialSearchOwnStore)Entity).Beholdning;
    }
}

/*
 * Material search result for favourite rows, exposing only the base properties.
 */
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models.MaterialSearch
{
    public class FavouriteItemModel :BaseMaterialSearchItemModel
    {
        public FavouriteItemModel(VMaterialSearchFavourite entity) : base(entity)
        {
        }
    }
}

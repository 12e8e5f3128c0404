/*
 * Wraps one favourite-material search result as a list item, passing its model and owning list
 * view model to the base.
 */
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Content.MaterialSearch.Base;

namespace NorbeVio.Content.MaterialSearch.Favourite
{
    class FavouriteItemViewModel : BaseMaterialSearchItemViewModel
    {
        public FavouriteItemViewModel(FavouriteItemModel model, FavouriteViewModel parent)
            : base(model, parent)
        {
        }
    }
}

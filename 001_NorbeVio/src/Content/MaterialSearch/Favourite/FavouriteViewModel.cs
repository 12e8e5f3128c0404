/*
 * Backs a material search list filtered by favourite type and free text. The constructor shows
 * both the picker and the text entry on the search panel and fills the picker with three favourite
 * types. UpdateItemsImplAsync reads the panel's text and selected type, the stored list option and
 * the base's sorting info. It queries the material manager and replaces Items with freshly built
 * item view models.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.MaterialSearch.Base;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Syncfusion.DataSource.Extensions;

namespace NorbeVio.Content.MaterialSearch.Favourite
{
    class FavouriteViewModel : MaterialSearchContentViewModelBase<FavouriteItemViewModel, NullContext>
    {
        private readonly IMaterialManager _materialManager;

        public FavouriteViewModel(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager, IMaterialManager materialManager, IFavoriteManager favoriteManager, IMaterialHelperManager materialHelperManager)
            : base(sharedPreferences, menuController, settingsManager, materialManager, favoriteManager, materialHelperManager)
        {
            // Kept for the favourite query in UpdateItemsImplAsync; the same instance also goes to
            // the base.
            _materialManager = materialManager;

            SearchPanelVM.IsSearchPickerVisible = true;
            SearchPanelVM.IsSearchEntryVisible = true;

            SearchPanelVM.PickerTitle = SharedStrings.MaterialSearch_ItemPickerTitle_Favourite_types;
            // Picker ids are enum values cast to long so UpdateItemsImplAsync can cast
            // SelectedItem.Id back to MaterialSearchFavouriteType; a new entry needs a matching
            // enum member.
            SearchPanelVM.PickerItems = new List<PickerItemModel>()
            {
                new PickerItemModel((long)MaterialSearchFavouriteType.All, SharedStrings.Common_Search_All),
                new PickerItemModel((long)MaterialSearchFavouriteType.Favourites, SharedStrings.Common_Search_Favourites),
                new PickerItemModel((long)MaterialSearchFavouriteType.MostUsed, SharedStrings.Common_Search_MostUsed)
            };
        }

        protected override Task UpdateItemsImplAsync()
        {
            // Requires a selected picker item, since reading Id from a null selection throws.
            MaterialFavouriteSearchInfo info = new MaterialFavouriteSearchInfo()
            {
                Text = SearchPanelVM.SearchText,
                FavouriteType = (MaterialSearchFavouriteType)SearchPanelVM.SelectedItem.Id
            };
            // Read once so the query and each item's optional content use the same option.
            MaterialSearchListOption listOption = SharedPreferences.GetMaterialSearchListOption();
            List<FavouriteItemModel> models = _materialManager.FindFavouriteMaterials(info, listOption, GetSortingInfo());
            Items = models.Select(m => new FavouriteItemViewModel(m, this)
            {
                OptionalContent = GetMaterialSearchOptionalContent(m.Entity, listOption)
            }).ToObservableCollection();
            // All work above runs synchronously, so an already completed task is returned.
            return Task.FromResult(false);
        }

        /// <summary>
        /// Article labels supplied to the base class.
        /// </summary>
        protected override string ListItemNamePlural { get { return SharedStrings.Common_Header_Article_Pl; } }
        protected override string ListItemNameSingular { get { return SharedStrings.Common_Header_Article_Si; } }
    }
}

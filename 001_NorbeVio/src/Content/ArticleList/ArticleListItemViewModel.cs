/*
 * Wraps one ArticleLocationModel as a list row. It exposes the store name, owner, phone and a
 * formatted stock figure, and shows an icon only for main stores and stores.
 */
using System;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Services.StoreList;
using NorbeVio.Resource.Graphics;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.ArticleList
{
    public class ArticleListItemViewModel : BaseListItemViewModel
    {
        public ArticleListItemViewModel(ArticleListViewModel parent,
            ArticleLocationModel location) :
            base(parent)
        {
            _location = location;
        }

        public ArticleLocationModel Model => _location;

        #region Bindings

        public string Icon => GetIcon();

        public bool IconIsVisible => _location.StoreType == StoreType.MainStore ||
                                     _location.StoreType == StoreType.Store;

        public string Owner => _location.Owner;

        public string StoreName => _location.Name;

        /// <summary>
        /// The stock level is converted to decimal and rounded to two places before formatting, so
        /// 3.456 becomes 3.46.
        /// </summary>
        public string StockLevel =>
            String.Format(SharedStrings.ArticleList_Stock, Math.Round((decimal)_location.StockLevel, 2));

        public string PhoneNumber => _location.Phone;

        public bool ShowContextMenu => !String.IsNullOrEmpty(_location.Phone);

        #endregion

        #region Private methods

        /// <summary>
        /// Any store type other than MainStore or Store yields an empty string. Each read also
        /// raises a change notification for IconIsVisible, so a bound view re-reads the icon's
        /// visibility whenever it fetches the icon.
        /// </summary>
        private string GetIcon()
        {
            var icon = String.Empty;

            if (_location.StoreType == StoreType.MainStore)
            {
                icon = ListItem.MainStore;
            }

            if (_location.StoreType == StoreType.Store)
            {
                icon = ListItem.Store;
            }

            OnPropertyChanged(nameof(IconIsVisible));
            return icon;
        }

        #endregion

        #region Private fields

        private readonly ArticleLocationModel _location;

        #endregion
    }
}
